/*
 * A panel that opens an external web page on request and hides the banner ad whenever it is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Information : UI_PanelCommon 
{
	public void OpenMyWebsite()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudio/");
	}

	void OnEnable()
	{
		Plugin.AdmobController.instance.hideBanner ();
	}
}
