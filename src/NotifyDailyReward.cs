/*
 * Panel type that adds nothing to UI_PanelCommon.
 */
using UnityEngine;

public class NotifyDailyReward : UI_PanelCommon
{

}
