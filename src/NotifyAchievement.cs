/*
 * Shows the coins just claimed as "+N"; AchievementManager sets the text, then activates
 * panelNotify.
 */
using UnityEngine;
using UnityEngine.UI;
public class NotifyAchievement : UI_PanelCommon {

	public static NotifyAchievement s_Instance ;
	public Text recieveCoinText;
	public GameObject panelNotify;

	void Awake () {
		s_Instance = this;
	}
	public void SetNotifyRecieve(int coinRecieve)
	{
		recieveCoinText.text = "+" + coinRecieve ;
	}
}
