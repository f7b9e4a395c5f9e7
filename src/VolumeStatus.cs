/*
 * Saved settings held in obscured types: tutorial completion, music and sound effect volumes, and
 * an isIAP flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class VolumeStatus
{
	public ObscuredBool isTutorialCompleted = false;

	public ObscuredFloat music;

	public ObscuredFloat SFX;

	public ObscuredBool isIAP = false;
}
