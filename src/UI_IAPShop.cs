/*
 * Declares a panel type with no members of its own beyond UI_PanelCommon.
 */
using UnityEngine;
using IAPGame;


public class UI_IAPShop : UI_PanelCommon 
{
}
