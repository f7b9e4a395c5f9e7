/*
 * Picks the opening gameplay UI in Start from the global game status. In ViewMap it hides the
 * banner and shows the review-map panel and coin item, and hides the pause button and score. In
 * any other status, CheckCountDownAndTutorial fades in and starts either the countdown or the
 * tutorial. Other scripts reach it through s_Instance, set in Awake.
 */
using UnityEngine;
using ObserverFramework;

public class UI_Manager_GamePlay : MonoBehaviour 
{
	public static UI_Manager_GamePlay s_Instance ; 

	public GameObject fadeIn;
	public GameObject countdown;
	public GameObject tutorial;
	public GameObject reviewMap ;	
	public GameObject gameOverPanel ;
	public GameObject scorePanel ;
	
	
	[Header("UI_GamePlay")]
	public UI_PanelCommon ui_Gameplay_Setting;
	
	public UI_PanelCommon ui_GamePlay_PanelReviewMap  ;
	public UI_PanelCommon ui_GamePlay_ButtonPause ;
	public UI_PanelCommon ui_GamePlay_MenuBuilding ; 
	public UI_PanelCommon ui_GamePlay_PanelBuy ; 
	public UI_PanelCommon ui_GamePlay_PanelSell ;
	public GameObject ui_ItemCoin;
	
	void Awake()
	{
		s_Instance = this ;
	}

	void Start()
	{
		if (Global_Settings.s_GameStatus != GameStatus.ViewMap) 
		{
			CheckCountDownAndTutorial ();	
		} 
		else 
		{
			Plugin.AdmobController.instance.hideBanner ();
			reviewMap.SetActive (true);
		}

		// The panel switching below runs only when the review-map panel is assigned.
		if ( ui_GamePlay_PanelReviewMap != null )
		{
			if (Global_Settings.s_GameStatus == GameStatus.ViewMap) 
			{
				ui_GamePlay_PanelReviewMap.ActiveGameObject();
				ui_GamePlay_ButtonPause.DeactiveGameObject();
				
				scorePanel.SetActive (false);
				ui_ItemCoin.SetActive (true);
			}
			else 
			{
				ui_ItemCoin.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Skips the tutorial check and goes straight to fade-in and countdown.
	/// </summary>
	public void ResetSceneToPlay()
	{	
		ui_GamePlay_PanelReviewMap.DeactiveGameObject();
		fadeIn.SetActive (true);
		countdown.SetActive (true);
	}

	public void CheckCountDownAndTutorial()
	{
		ui_GamePlay_PanelReviewMap.DeactiveGameObject();
		fadeIn.SetActive (true);

		// The saved tutorial flag picks the branch, and the matching status is posted before that
		// object is activated.
		if ( GameDataManager.s_Instance.GetIsTutorialCompleted() )
		{
			this.PostEvent(EventID.GameStatus, GameStatus.CountDown);

			countdown.SetActive (true);
		}
		else 
		{
			this.PostEvent(EventID.GameStatus, GameStatus.Tutorial);
			tutorial.SetActive (true);	
		}
	}

	/// <summary>
	/// Forwards to FacebookManager's screenshot share.
	/// </summary>
	public void ShareScreenShot()
	{
		
		FacebookManager.Instance.ShareScreenshot();
	}
}
