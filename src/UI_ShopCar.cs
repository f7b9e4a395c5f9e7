using UnityEngine;

/// <summary>
/// Car shop panel that reuses the shared panel behaviour unchanged.
/// </summary>
public class UI_ShopCar : UI_PanelCommon
{
}
