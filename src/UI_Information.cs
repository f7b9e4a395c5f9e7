using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds no members to UI_PanelCommon.
/// </summary>
public class UI_Information : UI_PanelCommon 
{
	public void OpenMyWebsite()
	{
		Application.OpenURL("https://www.facebook.com/ExampleStudio/");
	}

	void OnEnable()
	{
		// Hides the banner each time this panel opens.
		Plugin.AdmobController.instance.hideBanner ();
	}
}
