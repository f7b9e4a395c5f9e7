/*
 * Serializable holder for the coin and gem balances, kept as ObscuredInt values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class AssetStatus
{
	public ObscuredInt coin;
	public ObscuredInt gem;
}
