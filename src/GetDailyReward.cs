/*
 * Shows the daily reward panel at most once per calendar day. On Start it compares the midnight
 * date saved in PlayerPrefs with today's midnight; if no date is saved or the saved one is
 * earlier, it opens the panel and saves today's midnight. The first instance becomes the
 * persistent singleton, and later copies destroy themselves.
 */
using System;
using UnityEngine;

public class GetDailyReward : MonoBehaviour
{
	public static GetDailyReward s_Instance;

	public const string KEY_DAY_REWARD = "DayReward";

	private void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
			if (this.transform.parent == null)
			{
				// DontDestroyOnLoad works only on root objects, hence the parent check.
				DontDestroyOnLoad(this.gameObject);
			}
		}
		else if (this != s_Instance)
		{
			Destroy(this.gameObject);
		}
	}

	private void Start()
	{
		ResetDailyReward();
	}

	private void ResetDailyReward()
	{
		DateTime date_now_reset = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

		// The date is stored with DateTime.ToString and read back with DateTime.Parse, both using
		// the current culture.
		if (!PlayerPrefs.HasKey(KEY_DAY_REWARD) || DateTime.Parse(PlayerPrefs.GetString(KEY_DAY_REWARD)).CompareTo(date_now_reset) < 0)
		{
			GetReward();

			SaveDateReward(KEY_DAY_REWARD, date_now_reset);
		}
	}

	private void GetReward()
	{
		Debug.Log("Get Daily Day = " + DateTime.Today);

		UI_UIManager.s_Instance.ui_DailyReward.ShowPanel();
	}

	private void SaveDateReward(string key, DateTime datetimeReward)
	{
		PlayerPrefs.SetString(key, datetimeReward.ToString());
	}
}
