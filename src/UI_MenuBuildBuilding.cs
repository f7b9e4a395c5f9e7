/*
 * Declares a panel type with no members of its own beyond UI_PanelCommon.
 */
using UnityEngine;

public class UI_MenuBuildBuilding : UI_PanelCommon 
{
}
