/*
 * Wraps the Facebook SDK for the game: a single persistent instance initializes the SDK, logs the
 * player in, and shares either a link or a screenshot. A screenshot share runs in stages.
 * ShareScreenshot checks the network and login, TakeScreenshot hides chosen scene objects and
 * captures the frame into imageShare and wwwForm, WaitCloseShutter shows the share panel, and
 * ShareFacebook later posts wwwForm as a photo. When the player is not logged in, m_IsCallingShare
 * carries the request through login and the publish-permission request so OnPublishActionsResult
 * can restart the share. Link shares and the photo post report through ShareCallback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class FacebookManager : MonoBehaviour
{
	public static bool IsNeedCancelMessage = false;
    public GameObject panelNotification;
    public Text textNotification;
    public GameObject panelShare;
    public GameObject shutter;
    public RawImage imageShare;

    /// <summary>
    /// Holds the encoded screenshot between TakeScreenshot and ShareFacebook, and is replaced on
    /// each capture.
    /// </summary>
    public WWWForm wwwForm;

    /// <summary>
    /// Set when a share has to wait for login, so OnPublishActionsResult can resume it.
    /// </summary>
    bool m_IsCallingShare;
   
	private static FacebookManager m_Instance;
	public static FacebookManager Instance
	{
		get{
			return m_Instance;
		}
	}

	void Awake()
	{
		// The first instance becomes the shared one, and any later copy destroys its own
		// GameObject.
		if (m_Instance == null) {
			m_Instance = this;
			// DontDestroyOnLoad only applies to root objects, so a manager placed under a parent
			// stays tied to its scene.
			if (this.transform.parent == null) {
				DontDestroyOnLoad (this);
			}
			// Init is asynchronous, so ActivateApp runs from InitCallback, while an already
			// initialized SDK gets it directly.
			if (FB.IsInitialized==false) {
				FB.Init(InitCallback,OnHideUnity);
			}
			else {
				FB.ActivateApp ();
			}
		}
		else if (this != m_Instance) {
			Destroy (gameObject);
		}
	}

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            string message = String.Format("FacebookManager OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
            Debug.Log(message);
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
   
    void OnHideUnity(bool isGameShown)
    {
       
    }

    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log(FB.IsLoggedIn);
            // AccessToken class will have session details
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void LoginFB()
    {
        Debug.Log("LoginFB");
        List<string> permission = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(permission, OnLoginResult);
    }

    public void ShareFB()
    {
        FB.ShareLink(
            new System.Uri("https://developers.facebook.com/"),
            "Pet Circle Jump", "Download and play with me",
            new System.Uri("http://imageshack.com/a/img908/1595/2zKwT9.png"), ShareCallback);
    }

    private void ShareCallback(IResult result)
    {

        if (result == null)
        {
            Debug.Log("Null");
            return;
        }
        // Error is checked before Cancelled, and only a non-empty RawResult with neither counts as
        // success. This callback serves the link shares and the photo post alike.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error " + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            textNotification.text = "Share image successfully";
            panelNotification.SetActive(true);
        }
        else
        {
            Debug.Log("Empty");
        }
    }


	public void ShareScreenshot()
	{
        if (Application.internetReachability == NetworkReachability.NotReachable)    // network unreachable
        {
            textNotification.text = "Please check your internet connection";
            panelNotification.SetActive(true);
            return;
        }
        // Login continues through OnLoginResult and then OnPublishActionsResult, which calls
        // ShareScreenshot again while the flag is set.
        if (!FB.IsLoggedIn)
        {
            m_IsCallingShare = true;
			LoginFB();
            return;
        }
        StartCoroutine(TakeScreenshot()); 

	}

    void SetStatusWhenSceenShoot(bool status)
    {
        for (int i = 0; i < Game_Manager.sInstance.HideObjectWhenScreenShoot.Length; i++)
        {
            Game_Manager.sInstance.HideObjectWhenScreenShoot[i].SetActive(status);
        }
    }

    void SetStatusObjectInViewMap (bool status)
    {
        for (int i = 0; i < Game_Manager.sInstance.HideObjectWhenViewMapShareFB.Length; i++)
        {
            Game_Manager.sInstance.HideObjectWhenViewMapShareFB[i].SetActive (status);
        }
    }

    IEnumerator TakeScreenshot()
    {
        // Hide UI
        if (Global_Settings.s_GameStatus == GameStatus.ViewMap)
            SetStatusObjectInViewMap(false);

        if (Global_Settings.s_GameStatus == GameStatus.GameOver)
            SetStatusWhenSceenShoot (false);

		// Size is read before the yield, and the capture covers the whole screen at that size.
		int width = Screen.width;
		int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGBA32,false);
		// Read screen contents into the texture
		yield return new WaitForEndOfFrame();
        // ReadPixels runs after WaitForEndOfFrame so it copies the finished frame without the
        // objects hidden above, and Apply uploads the pixels so imageShare can display them.
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        // Encode texture into JPG
        byte[] screenshot = tex.EncodeToJPG(65);
        // A fresh form is built on each capture, so ShareFacebook posts only the latest
        // screenshot, under the field name image.
        wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "Screenshot.jpg");

        // Frees the previous preview texture before replacing it, while tex stays alive as the new
        // preview.
        Destroy(imageShare.texture);
        imageShare.texture = tex;
        // Shutter sound
        shutter.SetActive (true);
        Manager_Sound.s_Instance.EffectCameraShoot();
        StartCoroutine(WaitCloseShutter());
    }

    IEnumerator WaitCloseShutter()
    {
        // The wait is realtime, so the shutter closes even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.2f);
        shutter.SetActive(false);
        panelShare.SetActive(true);
        // Status is read again here, so objects are restored only if the game is still in the
        // state that hid them.
        if (Global_Settings.s_GameStatus == GameStatus.ViewMap)
            SetStatusObjectInViewMap(true);

        if (Global_Settings.s_GameStatus == GameStatus.GameOver)
            SetStatusWhenSceenShoot(true);
    }

    public void ShareFacebook()
    {
        panelShare.SetActive(false);
        // Expects TakeScreenshot to have filled wwwForm first, and the result goes to
        // ShareCallback, which shows the success notice.
        FB.API("me/photos", HttpMethod.POST, ShareCallback, wwwForm);   
    }

    void OnLoginResult(IResult result)
    {
        // With no result the session is logged out and nothing further runs, so a pending share
        // stays flagged.
        if (result == null)
        {
            FB.LogOut();
            return;
        }
        if (FB.IsLoggedIn)
        {
            Debug.Log("User login success " + AccessToken.CurrentAccessToken.UserId);
            // login success, asking permision PublishActions to posting photos to FB
            List<string> permissionPublish = new List<string>() { "publish_actions" };
            // Read login comes first, then publish permissions are requested in a second dialog,
            // and only that step's success can resume a pending share.
            FB.LogInWithPublishPermissions(permissionPublish, OnPublishActionsResult);
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    void OnPublishActionsResult(Facebook.Unity.IResult result)
    {
        if (result == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error - Check log for details\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled PublishActions login - Check log for details \n" + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success login");
            if (m_IsCallingShare)
            {
                // The flag is cleared before calling ShareScreenshot, which sets it again only if
                // the player is still not logged in.
                m_IsCallingShare = false;
                ShareScreenshot();
            }
        }
        else
        {
            Debug.Log("Empty");
        }
    }

	public void ShareLinkFacebook()
	{
		// The product name becomes the share title, and Application.identifier completes the store
		// page URI.
		var gameName = Application.productName;
		var gameMessage = "Download and play now !";
		var imageLink =  "http://i.imgur.com/sdEctMO.png" ;
		FB.ShareLink(
			new System.Uri("https://play.google.com/store/apps/details?id="+ Application.identifier),
			gameName,
			gameMessage,
			new System.Uri(imageLink), ShareCallback);
	}
}
