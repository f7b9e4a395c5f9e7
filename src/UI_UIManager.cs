/*
 * Coordinates the main menu and its sub-panels, closing the menu when another panel opens and
 * reopening it when that panel closes. The banner ad is shown or hidden around these moves. Awake
 * sets the static instance and Start shows the banner at once. Other buttons forward to the share
 * and rewarded-video helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_UIManager : MonoBehaviour {
    public static UI_UIManager s_Instance;
	[Header("UI_TopMenu")]
    public UI_PanelCommon ui_Menu;
    public UI_PanelCommon ui_ShopCar;
    public UI_PanelCommon ui_IAPShop;
	public UI_PanelCommon ui_DailyReward;

	public Color priceButton;
    public Color boughtButton;

	[HideInInspector]
	public bool isShopActive = false;

	#region  UNITY FUNCTIONS

	#region  INIT FUNCTIONS
	private void Awake ()
	{
		s_Instance = this;
	}
	private void Start ()
	{
        Plugin.AdmobController.instance.showBanner();
	}
	#endregion INIT FUNCTIONS

	#region DATA FUNCTIONS
	#endregion DATA FUNCTIONS

	#region UPDATE FUNCTIONS

	#endregion UPDATE FUNCTIONS

	#endregion UNITY FUNCTIONS

	/// <summary>
	/// Reopens the menu and the banner together, so returning from any panel restores the ad.
	/// </summary>
	public void WaitAnimationMenuOpen () {
        ui_Menu.ShowPanel();
        Plugin.AdmobController.instance.showBanner();
	}

	/// <summary>
	/// Does not wait; it just fires the panel's Close trigger.
	/// </summary>
	public void WaitAnimationPanelClose (UI_PanelCommon panel) {
        panel.HidePanel();
	}

    public void ButtonPlay()
    {
        Plugin.AdmobController.instance.hideBanner();
    }
    /// <summary>
    /// Starts the menu's close animation, then opens the target panel.
    /// </summary>
    public void OpenPanel(UI_PanelCommon panel)
    {
        WaitAnimationPanelClose(ui_Menu);
        panel.ShowPanel();
    }

    /// <summary>
    /// Reverse of OpenPanel: closes the panel, then reopens the menu and the banner.
    /// </summary>
    public void ClosePanel(UI_PanelCommon panel)
    {
        BackPanel(panel);
        WaitAnimationMenuOpen();
    }

    public void BackPanel(UI_PanelCommon panel)
    {
        panel.HidePanel();
    }

	public void ButtonShare(){
		FacebookManager.Instance.ShareScreenshot();
	}

	public void ButtonShowVideo(){
		UnityAdsControl.instance.ShowUnityAds();
	}

	/// <summary>
	/// Same as OpenPanel but for the shop, and it opens the shop before closing the menu.
	/// </summary>
	public void ButtonShopIAP(){
        ui_IAPShop.ShowPanel();
        WaitAnimationPanelClose(ui_Menu);
	}

    public void ButotnBackIAP()
    {
        ui_IAPShop.HidePanel();
        WaitAnimationMenuOpen();
    }
}
