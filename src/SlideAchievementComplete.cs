/*
 * Drives one achievement row. Each time the row is enabled, it reloads its record from
 * AchievementManager by id and redraws the slider, progress text, tier badge and claim button. The
 * slider's maximum is the threshold of the next unclaimed tier. ReciveAchievement claims the
 * current tier through the manager and redraws with the next threshold it returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideAchievementComplete : MonoBehaviour {
    public Text achivementName;
    public Text textPercentComplete;
    public Slider sliderAchievement;
    public Button recieveBtn;
    public Image colorIcon;
    public Image icon;
    public Image imageRecive;
    public GameObject animRecieve;
    public AchievementData achievementData;
    public Color colorDefault;
    public Color colorReciveRank0;
    public Color colorWhite;

    void OnEnable () {
        // The id set when the row was created selects the record the manager holds.
        achievementData = AchievementManager.s_Instance.GetAchievementData(achievementData.id);
        sliderAchievement.maxValue = AchievementManager.s_Instance.GetMaxValueSlider(achievementData);
        // A completed row shows a full bar, and its claim button and animation are off.
        if (achievementData.isComplete)
        {
            sliderAchievement.value = sliderAchievement.maxValue;
            UpdateValueOfAchievement((int)sliderAchievement.maxValue, (int)sliderAchievement.maxValue);
            recieveBtn.interactable = false;
            achievementData.isNotRecieve = false;
            animRecieve.SetActive(false);
            return;
        }

        // Before the first claim, the badge is tinted: the default color, or colorReciveRank0 once
        // the first threshold is reached. After that, it shows the levelAchievement sprite for the
        // claimed count, so that array needs a sprite per tier.
        if (achievementData.indexRecive == 0)
        {
            imageRecive.color = colorDefault;
            if (achievementData.value >= sliderAchievement.maxValue)
            {
                imageRecive.color = colorReciveRank0;
            }
        }
        else
        {
            imageRecive.color = (colorWhite);
            imageRecive.sprite = AchievementManager.s_Instance.levelAchievement[achievementData.indexRecive];
        }
        // Claiming is allowed once progress reaches the current threshold.
        recieveBtn.interactable = achievementData.value >= sliderAchievement.maxValue;
        animRecieve.SetActive(achievementData.value >= sliderAchievement.maxValue);
        sliderAchievement.value = achievementData.value;

        UpdateValueOfAchievement(achievementData.value,(int) sliderAchievement.maxValue);
    }

    public void ReciveAchievement()
    {	
        // The threshold returned by the manager becomes the new maximum.
        sliderAchievement.maxValue = AchievementManager.s_Instance.RecieveAchievement(achievementData);
        sliderAchievement.value = achievementData.value;
        GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Click.ToString(), "get reward achievement ", achivementName.text, 1);
        Manager_Sound.s_Instance.EffectCoinBag();
        // Every tier has been claimed, so the row is locked, and marked complete so OnEnable later draws it full.
        if (achievementData.indexRecive >= AchievementManager.s_Instance.GetMaxLengthAchievement(achievementData))
        {
            achievementData.isComplete = true;
            recieveBtn.interactable = false;
            achievementData.isNotRecieve = false;
            animRecieve.SetActive(false);

        }
        else
        {

            // Progress may already meet the next tier. A value of 60 after claiming the 10 tier,
            // with the next threshold at 50, stays claimable.
            recieveBtn.interactable = achievementData.value >= sliderAchievement.maxValue;
			animRecieve.SetActive (achievementData.value >= sliderAchievement.maxValue);
            imageRecive.color = (colorWhite);
            imageRecive.sprite = AchievementManager.s_Instance.levelAchievement[achievementData.indexRecive];

        }
        UpdateValueOfAchievement(achievementData.value, (int)sliderAchievement.maxValue);
    }

    /// <summary>
    /// Writes progress as value over target, such as "60/100".
    /// </summary>
    void UpdateValueOfAchievement(int value,int maxValue)
    {
        textPercentComplete.text = value + "/" + maxValue;
    }





}
