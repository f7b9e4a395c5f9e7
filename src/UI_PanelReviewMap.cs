/*
 * Review-map panel that uses the shared panel behaviour unchanged.
 */
using UnityEngine;

public class UI_PanelReviewMap : UI_PanelCommon {
}
