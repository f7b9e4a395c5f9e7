/*
 * Shop data for a vehicle, including the points it adds to the score, plus the list of bought
 * vehicle ids.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class TransportData : ItemData
{
	public TransportID transportID;
	public int point = 1;
}

[System.Serializable]
public class TransportStatus
{
	public List<TransportID> transportBoughtList;
}
