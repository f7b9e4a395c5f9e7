/*
 * Holds one map slot's data, its optional sell sign and its building.
 */
using UnityEngine;

public class BuildingPosition : MonoBehaviour {
    public PositionData positionData;
    public GameObject gameObjectSignSell;
    public BuildingObject buildingObject;
}
