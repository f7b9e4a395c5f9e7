/*
 * Keeps one persistent component that plays rewarded video ads through Unity Ads and grants a coin
 * bonus when a video finishes. The instance property searches the scene if Awake has not run yet,
 * and Awake destroys any later duplicate. ShowUnityAds first checks that an ad is ready and only
 * logs if none is. The result arrives in AdCallbackhandler, which shows a popup for each outcome.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsControl : MonoBehaviour {
	//--------------------UNITY_ADS--------------------------

	private static UnityAdsControl _instance;

	//====================================================
	public static UnityAdsControl instance
	{
		get
		{
			// Lazy lookup that returns null when no such component is in the scene; it never
			// creates one.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<UnityAdsControl>();
				
				if (_instance == null)
				{
					return null;
				}
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake() {
		// The first instance survives scene loads; a later copy destroys its whole GameObject,
		// along with any other components on it.
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
		} else {
			if (this != _instance) {
				Destroy (this.gameObject);
			}
		}
	}

	// Use this for initialization
	void Start () {
		
	}

	[ContextMenu("ShowUnityAds")]
	public void ShowUnityAds() {

		ShowAdVideoAds();
	}
	private void ShowAdVideoAds() {
        string zone = "rewardedVideo";
        var options = new ShowOptions { resultCallback = AdCallbackhandler };

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }else{
            Debug.Log("video ads error");
        }
	}

    public bool isReadyAdsVideo()
    {
        return Advertisement.IsReady("rewardedVideo");
    }
	void AdCallbackhandler(ShowResult result)
	{
		// The new total is computed before the switch but applied only on Finished. For example,
		// 100 current coins plus VIDEOBONUS is passed to ChangeCoinValue as an absolute value.
		int temCoin = GlobalConstants.VIDEOBONUS + Game_Manager.sInstance.currentCoin;
		// The coin image is enabled for every outcome, including skipped and failed ones.
		PopupManager.s_Instance.imageCoin.gameObject.SetActive (true);
		switch (result)
		{
		case ShowResult.Finished:
				Game_Manager.sInstance.ChangeCoinValue(temCoin);
				PopupManager.s_Instance.ShowPopup(GlobalConstants.WATCH_VIEDEO_RECIEVED + "<size=60><color=#FF0000FF>" + GlobalConstants.VIDEOBONUS + "</color></size>", PopupCategory.Non);
				Manager_Sound.s_Instance.EffectBuyItem ();
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			PopupManager.s_Instance.ShowPopup(GlobalConstants.WATCH_VIEDEO_SKIPPED + "<size=60><color=#FF0000FF>" + 0 + "</color></size>", PopupCategory.Non);
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			PopupManager.s_Instance.ShowPopup(GlobalConstants.WATCH_VIEDEO_FAILED + "<size=60><color=#FF0000FF>" + 0 + "</color></size>", PopupCategory.Non);
			break;
		}
	}

}
