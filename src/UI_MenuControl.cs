/*
 * Refreshes the achievement notice. Start waits frame by frame until AchievementManager exists and
 * has loaded its data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_MenuControl : UI_PanelCommon 
{
	
	IEnumerator Start()
	{
		while ( AchievementManager.s_Instance == null || AchievementManager.s_Instance.isDataLoaded == false)
		{
			yield return new WaitForEndOfFrame();
		}
		AchievementManager.s_Instance.UpdateNotice();
	}

	void OnEnable()
	{
		// Later enables update at once, checking only that the manager exists.
		if (AchievementManager.s_Instance != null)
		{
			AchievementManager.s_Instance.UpdateNotice();
		}
	}
}
