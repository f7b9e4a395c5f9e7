/*
 * Daily reward panel. On Start it reads the reward amount, shows it and precomputes the balance
 * after the reward. UpdateDailyReward logs an analytics event and sets the coin value to that
 * precomputed total. A coin-bag sound plays 2.5 seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardManager : UI_PanelCommon
{
	public static DailyRewardManager s_Instance;

	public Text textDailyReward;

	private int rewardMoney;
	private int currentCoin;

	private void Awake()
	{
		s_Instance = this;
	}

	private void Start()
	{
		Invoke("EffectCoinBag", 2.5f);

		rewardMoney = GameDataManager.s_Instance.GetDailyReward();
		textDailyReward.text = rewardMoney.ToString();

		currentCoin = rewardMoney + GameDataManager.s_Instance.GetCoin();
	}

	public void UpdateDailyReward()
	{
		GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Event.ToString(), "Get DailyReward ", rewardMoney + " coin", 1);
		Game_Manager.sInstance.ChangeCoinValue(currentCoin);
	}

	private void EffectCoinBag()
	{
		Manager_Sound.s_Instance.EffectCoinBag();
	}
}
