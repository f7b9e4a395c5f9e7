/*
 * Shop item data for a building, adding its id and an earn rate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class BuildingData : ItemData
{
	public BuildingID buildingID;

	public float earnRate = 0.01f;
}
