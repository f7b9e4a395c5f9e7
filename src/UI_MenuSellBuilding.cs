/*
 * Declares a panel type with no members of its own beyond UI_PanelCommon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_MenuSellBuilding : UI_PanelCommon 
{
}
