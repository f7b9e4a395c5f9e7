/*
 * Serializable map data. Each MapData lists which building sits at which position and with what
 * rotation, while MapStatus records the bought maps and named lists of placed buildings.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class PositionData
{
	public PositionID positionID;
	public BuildingID buildingID;
	public Quaternion buildingRotation;
}

[System.Serializable]
public class MapData : ItemData
{
	public MapID mapID;

	public PositionData[] positionDataList;
}

[System.Serializable]
public class MapPosBuiltData
{
	public string name;
	public List<PositionData> posBuiltList;
}

[System.Serializable]
public class MapStatus
{
	public List<MapID> mapBoughtList;

	public MapPosBuiltData[] mapPosBuiltDataList;
}
