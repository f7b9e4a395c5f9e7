/*
 * Base shop item data shared by buildings, maps and transports: display info, price and a bought
 * flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ItemData
{
	public Sprite icon;

	public string name = string.Empty;

	public string description = string.Empty;

	public ObscuredInt price = 0;

	public ObscuredBool isBought = false;
}
