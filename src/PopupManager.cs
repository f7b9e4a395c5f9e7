/*
 * Shared popup controller. ShowPopup sets the message, sends an analytics event for any category
 * except Non, and shows the panel. ShowRequest stores a callback and shows the purchase prompt.
 * ButtonOk then runs that stored callback, and ButtonCancel drops it.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : UI_PanelCommon
{
    public static PopupManager s_Instance;
    public GameObject panePopup;
    public GameObject panelRequestBuy;
    public Text popupMessage;
    public Image imageCoin;
    System.Action m_RequestAction;

    void Awake () {
        // The first instance wins, and a later copy destroys its GameObject.
        if (s_Instance == null) {
            s_Instance = this;
        } else if (this != s_Instance) {
            Destroy (gameObject);
        }

    }

    public void ShowPopup (string message,PopupCategory popupCategory) {
        //send to google analytics
        popupMessage.text = message;
        if (popupCategory != PopupCategory.Non) {
            GoogleAnalyticsV4.instance.LogEvent (LogCategoly.Panel.ToString (), "Show Popup", popupCategory.ToString (), 1);
        }
        panePopup.SetActive (true);

    }
    public void  ShowRequest (System.Action action) {
        m_RequestAction = action;
        panelRequestBuy.SetActive (true);
    }

    public void ButtonOk () {
        m_RequestAction ();

    }
    public void ButtonCancel () {
        m_RequestAction = null;
    }
}
