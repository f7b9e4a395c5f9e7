/*
 * Runs the swipe tutorial from a trigger volume. A car entering the trigger is slowed and turns on
 * gesture control. A car leaving it counts as a swipe while mIsSwip is set. mIsSwip switches
 * between waiting for a car and waiting for Tutorial_Close, which after the first swipe spawns
 * coins, widens the trigger and ends the per-car slowing. Start hides the banner ad, disables
 * Game_Control until a car arrives, then waits for MapManager before spawning the first car.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_Game : MonoBehaviour 
{
	public static Tutorial_Game instance = null ;
	public GameObject sUi_Tutorial;
	public Tutorial_Animation_Script sScript_Text;

	[HideInInspector]
	public  int  sCountSwip ;
	
	[HideInInspector]
	public  bool  mIsSwip ;
	public Game_Control sScriptGameControl; 
	private bool mDoneTutorial ;


	void Awake()
	{
		instance = this ;
	}

	// Use this for initialization
	IEnumerator Start () 
	{
		Plugin.AdmobController.instance.hideBanner ();
		mIsSwip = true;
		mDoneTutorial = false ;
		sCountSwip = 0 ;
		sUi_Tutorial.SetActive (true);
		sScriptGameControl.enabled = false;

		// Polls once per frame, because Spawn is called on this instance right after the loop.
		while (MapManager.s_Instance == null) 
		{
			yield return new WaitForEndOfFrame();
		}
		MapManager.s_Instance.Spawn ();
	}

	void OnTriggerEnter( Collider other )
	{
		if (!mIsSwip) 
		{
			return ;
		}

		if ( (mDoneTutorial == true) )
			return ;

		// CapsuleCollider hits are ignored on both enter and exit, so each car is counted only
		// through its other collider type.
		if (other is CapsuleCollider)
		{
			return ; 
		}

		if (other.gameObject.layer == Global_Layers.Cars) 
		{
			EnableGesture ();

			other.GetComponent<CarMovementController>().Slow ();
		}
	}
	
	void OnTriggerExit(  Collider other )
	{
		if (other.gameObject.layer != Global_Layers.Cars)
		{
			return ;
		}

		if (other is CapsuleCollider)
		{
			return ; 
		}

		// Only an exit while mIsSwip is set counts, and it clears the flag. For example, the first
		// counted exit gives sCountSwip 1, shows the nice text and spawns a car after 1.5 s. The
		// second gives 2, shows ready and returns before any spawn.
		if (mIsSwip) 
		{
			sCountSwip ++;
			mIsSwip = false ;

			if (sCountSwip == 1)
			{
            	sScript_Text.Text_Nice ();
			}
			else if (sCountSwip >= 2)
			{
				sScript_Text.Text_Ready();
				return ; 
			}
		}
		Invoke ("SpawnCar" , 1.5f);
	}

	public void Tutorial_Close()
	{
		// Nothing happens until a swipe has been counted.
		if (mIsSwip) 
		{
			return ;
		}

		if (sCountSwip == 1) 
		{
			FindCarActive();
			sScript_Text.Text_VeryGood ();
			// Widening the box and setting mDoneTutorial means later cars entering it are no
			// longer slowed.
			GetComponent<BoxCollider> ().size = new Vector3 (75f, 5f, 75f);
			mDoneTutorial = true;
			mIsSwip = true ;
		}
	}

	public void Deactive()
	{
		if (sScriptGameControl.enabled == false)
			sScriptGameControl.enabled = true;
		gameObject.SetActive (false);
	}

	public bool GetStatusSwip()
	{
		return mIsSwip;
	}
	bool isFound ;
	/// <summary>
	/// isFound makes the coin spawn run at most once.
	/// </summary>
	void FindCarActive()
	{
		if ( isFound )
		{
			return ;
		}
		isFound = true ;
		
		Coins_Pool_Manager coinPool = Coins_Pool_Manager.s_Instance;
		
		for (int iIndex = 0; iIndex < Manager_Pool.sInstance.carActivationList.Count; iIndex++) 
		{
			Transform carTransform = Manager_Pool.sInstance.carActivationList[iIndex].transform;
			// Each coin goes 30 units behind its car, along the reverse of the car's forward
			// direction.
			coinPool.Spawn ( carTransform.position - carTransform.forward.normalized * 30.0f);
		}
	}

	void SpawnCar()
	{
		MapManager.s_Instance.Spawn ();
	}

	void EnableGesture()
	{
		sScriptGameControl.enabled = true ;
	}
}
