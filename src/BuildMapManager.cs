/*
 * Keeps one persistent registry of building prefabs and places instances of them on map slots.
 * Start first sets each prefab's buildingID from its object name. It then copies the prefabs into
 * buildingListCopy, indexed by ID minus one. BuildBuilding and GetBuildingDemo both read that
 * copy, so they must not run before this Start. The first instance survives scene loads, and a
 * later one discards its own component.
 */
using DG.Tweening;
using UnityEngine;

public class BuildMapManager : MonoBehaviour
{
    public static BuildMapManager s_Instance;
    public BuildingObject[] buildingList;
    public BuildingObject[] buildingListCopy;

    public GameObject signSell;
    void Awake () {
        if (s_Instance == null) {
            DontDestroyOnLoad (this);
            s_Instance = this;
        } else if (s_Instance != this) {
            Destroy (this);
        }
    }
    void Start () {
        InitBuildingData ();
        buildingListCopy = new BuildingObject[buildingList.Length];
        for (int i = 0; i < buildingList.Length; i++) {
            // Orders prefabs by ID: a prefab with ID 3 lands at index 2. IDs must therefore cover
            // 1 to Length exactly once each, or an index falls out of range or a slot stays empty.
            buildingListCopy[(int) buildingList[i].buildingID - 1] = buildingList[i];
        }
    }

    void InitBuildingData () {
        for (int i = 0; i < buildingList.Length; i++) {
            // Enum.Parse throws when a prefab's object name matches no BuildingID member.
            buildingList[i].buildingID = (BuildingID) System.Enum.Parse (typeof (BuildingID), buildingList[i].name);
        }
    }

    public void BuildBuilding (BuildingPosition buildingPosition, Transform parent) {
        // Clones the prefab for the slot's saved building ID and copies the slot's ID, rotation
        // and position onto the clone.
        BuildingObject temp = Instantiate (buildingListCopy[(int) buildingPosition.positionData.buildingID - 1]);
        temp.positionID = buildingPosition.positionData.positionID;
        temp.transform.rotation = buildingPosition.positionData.buildingRotation;
        temp.transform.position = buildingPosition.transform.position;
        temp.transform.SetParent (parent);
        temp.buildingPosition = buildingPosition;
        temp.gameObject.SetActive (true);
        // Only slots that got a sell sign in view mode record the new building and hide their
        // sign.
        if (buildingPosition.gameObjectSignSell != null) {
            buildingPosition.buildingObject = temp;
            buildingPosition.gameObjectSignSell.SetActive (false);
        }
    }

    public BuildingObject GetBuildingDemo (Vector3 position, BuildingID buildingID) {
        // Hands back the registry entry itself rather than a clone, moved to the given point and
        // switched on.
        BuildingObject tempBuilding = buildingListCopy[(int) buildingID - 1];
        tempBuilding.transform.position = position;
        tempBuilding.gameObject.SetActive(true);
        return tempBuilding;
    }

}
