using UnityEngine;
using UnityEngine.UI;
using ObserverFramework;

/// <summary>
/// Drives the tutorial caption through the Animator integer State: 0 opens, 1 closes, 2 ends the
/// tutorial.
/// </summary>
public class Tutorial_Animation_Script : MonoBehaviour 
{
	public Text textTutorial;
	public string textSwipe ; // "Swip your car"
	public string textNice; // "Nice";
	public string textStop; //"Stop the car";
	public string textVeryGood; // "Very good";
	public string textComOn; // "Come on";
	public string textReady; //"Ready";

	public Animator animTutorial;
	private bool mStopTutorial ;
	private bool mchange ;

	public UI_Countdown uiCountDown;
	public const string STATE = "State";
	private bool mIsChangeText ;
	private float mTimeChange  = 0;

	// Use this for initialization 
	void Start () 
	{
		mchange = false;
		mStopTutorial = false;
		Text_SwipeYour();
		
	}
	
	/// <summary>
	/// Text_s the swipe your.
	/// </summary>
	private void Text_SwipeYour()
	{
		OpenAnimation();
	}

	/// <summary>
	/// Text_s the nice.
	/// </summary>
	public void Text_Nice()
	{
		if (mchange == true)
			return ;
		CloseAnimation(textNice);
		// Shows the stop prompt 1.5 s after the Nice caption, unless another caption cancels it
		// first.
		Invoke("Text_StopCar", 1.5f);
	}
	
	/// <summary>
	/// Text_s the stop car.
	/// </summary>
	private void Text_StopCar()
	{
		CloseAnimation(textStop);
	}
	
	/// <summary>
	/// Text_s the very good.
	/// </summary>
	public void Text_VeryGood()
	{
		mStopTutorial = true ;
		CloseAnimation(textVeryGood);
		Invoke ("Text_ComeOn", 1.5f);
	}
	/// <summary>
	/// Text_s the come on.
	/// </summary>
	private void Text_ComeOn()
	{
		// Completion is saved here, before the last caption, so it is already stored when PlayGame
		// runs.
		GoogleAnalyticsV4.instance.LogEvent (LogCategoly.Event.ToString (), "Tutorial ", "Completed Tutorial", 1);
		GameDataManager.s_Instance.SaveIsTutorialCompleted();
		CloseAnimation(textComOn);
	}

	/// <summary>
	/// Text_s the ready.
	/// </summary>
	public void Text_Ready()
	{
		CloseAnimation(textReady);
		// The 1.8 s delay lets the Ready caption show before State 2 ends the tutorial.
		Invoke ("DoneTutorial", 1.8f);
	}

	/// <summary>
	/// Dones the tutorial.
	/// </summary>
	public void DoneTutorial()
	{
		animTutorial.SetInteger (STATE ,2);
	}
	
	
	/// <summary>
	/// Closes the animation.
	/// </summary>
	void CloseAnimation(string text)
	{
		// Cancels every pending delayed step, so the newest caption replaces any queued
		// Text_StopCar, Text_ComeOn or DoneTutorial.
		CancelInvoke();
		// The text is only stored here; it appears when SetTextAnim runs, which then reopens the
		// caption.
		textAnim = text;
		animTutorial.SetInteger (STATE ,1);
	}
	private string textAnim;
	
	/// <summary>
	/// Sets the text anim.
	/// </summary>
	void SetTextAnim()
	{
		textTutorial.text = textAnim;
		OpenAnimation();
	}
	
	/// <summary>
	/// Opens the animation.
	/// </summary>
	private void OpenAnimation()
	{
		animTutorial.SetInteger (STATE , 0);	
	}
	
	public void PlayGame()
	{
		gameObject.SetActive (false);
		CancelInvoke();

		// Covers the path where Text_ComeOn never ran.
		if (!GameDataManager.s_Instance.GetIsTutorialCompleted())
		{
			GameDataManager.s_Instance.SaveIsTutorialCompleted();
		}

		Tutorial_Game.instance.Deactive();
		
		this.PostEvent (EventID.Deactive);
		Coins_Pool_Manager.s_Instance.DeactiveCoins ();

		Game_Manager.sInstance.ResetScoreRush();
		// Enabling the countdown starts it through UI_Countdown.OnEnable.
		uiCountDown.gameObject.SetActive (true);
	}
}
