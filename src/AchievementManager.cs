/*
 * Loads the achievement definitions from GameDataManager on Start and clones one row per
 * achievement from the itemAchievement template. It then answers tier questions for those rows by
 * indexing the definition array with the achievement id cast to int, so ids must match array
 * positions. Claiming a reward shows the coin amount, adds the coins, advances the claimed tier
 * and saves. CheckRecieveAchievement counts the achievements whose reached tier is not yet
 * claimed, and that count drives the notice badge. Rows call back through the static s_Instance
 * set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;
public class AchievementManager : MonoBehaviour {

	public static AchievementManager s_Instance;
	public Sprite[] levelAchievement;
	public GameObject checkboxBtn;
	[HideInInspector]
	public bool isHideAchievement;
	public bool isDataLoaded;
	public  SlideAchievementComplete itemAchievement;
	public List<SlideAchievementComplete> listItem;
	Achievement [] m_AchievementList;
    public GameObject notifyAchievement;
    public TextMesh textNoty;

	void Awake () {
		s_Instance = this;
	}
	// Use this for initialization
	void Start () {
		LoadData ();
		// This flag is raised after the list is loaded but before the rows are built.
		isDataLoaded = true;
		Init ();
	}
	void LoadData()
	{
		m_AchievementList = GameDataManager.s_Instance.GetAchievementList ();
	}
	void Init()
	{
		for (int i = 0; i < m_AchievementList.Length; i++) {
			SetItemAchievement (m_AchievementList[i]);
		}
	}

	void SetItemAchievement(Achievement achivement)
	{
		// The clone shares the template's parent. Its OnEnable calls back into this manager when
		// it is activated below, so m_AchievementList must already be loaded.
		SlideAchievementComplete item = Instantiate (itemAchievement, itemAchievement.transform.parent);
		// The data is assigned before activation because the row's OnEnable looks up its record by
		// this id.
		item.achievementData = achivement.achievementData;
		item.achivementName.text = achivement.name;
		item.icon.sprite = achivement.icon;
		item.colorIcon.color = achivement.color;
		item.gameObject.SetActive (true);
		listItem.Add (item);
	}
	/// <summary>
	/// Returns the threshold of the next unclaimed tier, clamped to the last tier. With pointLevel
	/// {10,50,100} and indexRecive 3, the index is clamped to 2 and the result is 100.
	/// </summary>
	public int GetMaxValueSlider(AchievementData achievementData)
	{
		Achievement achievement = m_AchievementList [(int)achievementData.id];
		int index = achievementData.indexRecive;
		if (index >= achievement.pointLevel.Length) {
			index = achievement.pointLevel.Length - 1;
		}
		return achievement.pointLevel [index];
	}

	public int GetMaxValueAchievement(AchievementData achievementData)
	{
		Achievement achievement = m_AchievementList [(int)achievementData.id];
		int index = achievement.pointLevel.Length - 1;
		return achievement.pointLevel [index];

	}
	public int GetMaxLengthAchievement(AchievementData achievementData)
	{
		Achievement achievement = m_AchievementList [(int)achievementData.id];
		return achievement.pointLevel.Length;
	}
	public void HideAchievementComplete()
	{
		if (checkboxBtn != null) {
			// The flag is read from the checkbox state before the toggle, so rows are hidden when
			// the checkbox becomes active.
			isHideAchievement = !checkboxBtn.activeSelf;
			checkboxBtn.SetActive (!checkboxBtn.activeSelf);
			foreach (SlideAchievementComplete item in listItem)
				item.gameObject.SetActive (!isHideAchievement || !item.achievementData.isComplete);
		}

	}
	/// <summary>
	/// Pays the reward for the current tier and advances the tier. It returns the next threshold,
	/// or the final threshold once every reward is claimed. With three rewards and indexRecive
	/// moving from 2 to 3, it returns pointLevel[2].
	/// </summary>
	public int RecieveAchievement(AchievementData achievementData)
	{
		Achievement achievement = m_AchievementList [(int)achievementData.id];
		// The reward text is set before the panel is shown further down.
		NotifyAchievement.s_Instance.SetNotifyRecieve (achievement.pointReward[achievement.achievementData.indexRecive]);
		int coin = GameDataManager.s_Instance.GetCoin ();
		coin += achievement.pointReward [achievement.achievementData.indexRecive];
		Game_Manager.sInstance.ChangeCoinValue (coin);
		achievement.achievementData.indexRecive ++;
		NotifyAchievement.s_Instance.panelNotify.SetActive (true);
		GameDataManager.s_Instance.SaveAchievementData ();
		if (achievement.achievementData.indexRecive >= achievement.pointReward.Length) {
			return achievement.pointLevel [achievement.pointReward.Length - 1];
		} else {
			return achievement.pointLevel [achievement.achievementData.indexRecive];
		}			
	}
	public AchievementData GetAchievementData(AchievementID idAchievement)
	{
		return m_AchievementList [(int)idAchievement].achievementData;
	}
	public void SaveAchievementData(AchievementID idAchievement , int value)
	{
		
		Achievement achievement = m_AchievementList [(int)idAchievement];
		// Progress is capped at the final threshold, so with a last tier of 100 a value of 130 is
		// stored as 100.
		if (value >= achievement.pointLevel [achievement.pointLevel.Length - 1]) {
			value = achievement.pointLevel [achievement.pointLevel.Length - 1];
		}
		achievement.achievementData.value = value;

		GameDataManager.s_Instance.SaveAchievementData ();
	}

	public int GetValueAchievement(AchievementID id)
	{
		return m_AchievementList [(int)id].achievementData.value;
	}

    public void UpdateNotice()
    {
        if (notifyAchievement != null && textNoty != null)
        {
            // The count is computed twice, and each pass also rewrites every isNotRecieve flag.
            if (CheckRecieveAchievement() > 0)
            {
                notifyAchievement.SetActive(true);
                textNoty.text = CheckRecieveAchievement().ToString();
            }
            else
            {
                notifyAchievement.SetActive(false);
            }
        }
    }

	/// <summary>
	/// For each achievement, finds the highest tier whose threshold the value has reached by
	/// scanning from the top. The achievement counts when that tier is at or above the next
	/// unclaimed tier. With pointLevel {10,50,100}, value 60 gives tier 1, which counts when
	/// indexRecive is 1 but not when it is 2.
	/// </summary>
	public int CheckRecieveAchievement()
	{
        int count = 0;
        // This returns 0 before Start has loaded the list.
        if (m_AchievementList == null)
            return 0;

        for (int i = 0; i < m_AchievementList.Length; i++)
        {
            // Below the first threshold this stays -1, so the achievement is never counted.
            int indexId = -1;
            var achievement = m_AchievementList[i];

            {
                if (achievement.achievementData.value < achievement.pointLevel[0])
                {
                    achievement.achievementData.isNotRecieve = false;
                }
                else
                {
                    for (int j = achievement.pointLevel.Length - 1; j >= 0; j--)
                    {
                        if (achievement.achievementData.value >= achievement.pointLevel[j])
                        {
                            indexId = j;
                            break;
                        }
                    }
                }
            }
            achievement.achievementData.isNotRecieve = indexId >= achievement.achievementData.indexRecive;
            if (achievement.achievementData.isNotRecieve == true)
            {
                count++;
            }
        }
		return count;
	}
	
}
