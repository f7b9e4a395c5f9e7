/*
 * UI entry that passes its buildingID to UI_MenuOptionBuilding.s_Instance.SelectBuilding.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuilding : MonoBehaviour {
    public BuildingID buildingID;

    public Text textPrice;
    public Image imageBuilding;

    public void SelectBuilding () {
        UI_MenuOptionBuilding.s_Instance.SelectBuilding (buildingID);
    }
}
