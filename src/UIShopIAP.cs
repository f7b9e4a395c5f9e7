/*
 * Each frame copies Game_Manager's current coin count into TxtCoin and shows btnVideoView only
 * while the ad video reports ready. Either field may be left unset. BuyPackage passes a product
 * index to IAPController.
 */
using UnityEngine;
using UnityEngine.UI;
using IAPGame;

public class UIShopIAP : MonoBehaviour 
{
	public Text TxtCoin ;
	
	public GameObject btnVideoView ;
	
	// Update is called once per frame
	void Update () 
	{
		if (TxtCoin != null)
		{
			TxtCoin.text = Game_Manager.sInstance.currentCoin.ToString ();	
		}
		if (btnVideoView != null) 
		{
			btnVideoView.SetActive (UnityAdsControl.instance.isReadyAdsVideo());	
		}
	}

	public void BuyPackage( int index ) 
	{ 
		IAPController.Instance.BuyProductID(index);
	}
}
