/*
 * Tags a placed building with its type, slot ID and owning slot.
 */
using UnityEngine;

public class BuildingObject : MonoBehaviour {
    public BuildingID buildingID;
    public PositionID positionID;
    public BuildingPosition buildingPosition;
}
