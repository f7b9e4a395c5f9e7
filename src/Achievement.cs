/*
 * Serializable achievement records: an Achievement pairs its display data (icon, color, name,
 * point levels and rewards) with an AchievementData progress record, and AchievementStatus groups
 * those records for saving.
 */
using UnityEngine;

[System.Serializable]
public class Achievement
{
	public AchievementData achievementData;

	public int[] pointLevel;

	public int[] pointReward;

	public Sprite icon;

	public Color color;

	public string name = string.Empty;
}

[System.Serializable]
public class AchievementData
{
	public AchievementID id;
	public bool isComplete;
	public bool isNotRecieve;
	public int indexRecive;
	public int value;
}

[System.Serializable]
public class AchievementStatus
{
	public AchievementData[] achievementDataList;
	
}
