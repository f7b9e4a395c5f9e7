using UnityEngine;

/// <summary>
/// Title screen panel that reuses the shared panel behaviour unchanged.
/// </summary>
public class UI_TittleGame : UI_PanelCommon
{

}
