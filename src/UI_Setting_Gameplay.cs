/*
 * Settings panel for music and sound-effect volume during play. Start loads the saved levels into
 * the sliders. Each slider change or toggle first saves the new value, then pushes it to the sound
 * manager. Awake stores the instance in a static field so other code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Setting_Gameplay : UI_PanelCommon
{
    public static UI_Setting_Gameplay s_Instance;
    public Slider slideMusic;
    public Slider slideSFX;
    /// <summary>
    /// Scratch value shared by both toggles; it carries nothing between calls.
    /// </summary>
    float m_Value;

    void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        slideMusic.value = GameDataManager.s_Instance.GetMusic();
        slideSFX.value = GameDataManager.s_Instance.GetSFX();
    }

    /// <summary>
    /// Resumes play through the game manager, then deactivates the panel directly instead of going
    /// through its animator.
    /// </summary>
    public void Resume()
    {
        Game_Manager.sInstance.GameResume();
        gameObject.SetActive(false);
    }

    public void ChangeValueMusic()
    {
        GameDataManager.s_Instance.SaveMusic(slideMusic.value);
        Manager_Sound.s_Instance.ConfigAudio(slideMusic.value, GlobalConstants.MUSIC);
    }
    
    public void ChangeValueSFX()
    {
        GameDataManager.s_Instance.SaveSFX(slideSFX.value);
        Manager_Sound.s_Instance.ConfigAudio(slideSFX.value, GlobalConstants.SFX);
    }

    /// <summary>
    /// Works as a mute toggle: a slider at or below EPSILON jumps to its maximum, and any other
    /// value drops to its minimum.
    /// </summary>
    public void ToggerMusic()
    {
        if (slideMusic.value <= GlobalConstants.EPSILON)
        {
            m_Value = slideMusic.maxValue;
        }
        else
        {
            m_Value = slideMusic.minValue;
        }
        slideMusic.value = m_Value;
        GameDataManager.s_Instance.SaveMusic(m_Value);
        Manager_Sound.s_Instance.ConfigAudio(m_Value, GlobalConstants.MUSIC);
    }
    /// <summary>
    /// Same toggle as ToggerMusic, applied to the sound-effect slider and channel.
    /// </summary>
    public void ToggerSFX()
    {
        if (slideSFX.value <= GlobalConstants.EPSILON)
        {
            m_Value = slideSFX.maxValue;
        }
        else
        {
            m_Value = slideSFX.minValue;
        }
        slideSFX.value = m_Value;
        GameDataManager.s_Instance.SaveSFX(m_Value);
        Manager_Sound.s_Instance.ConfigAudio(m_Value, GlobalConstants.SFX);
    }
}
