/*
 * Persistent audio singleton. On Start it applies the saved music and effect levels to mixer
 * parameters and begins menu music. The three music sources are swapped by the Game_*_Music
 * methods, each of which plays one source and stops others. Effect methods restart their source,
 * and the Get methods return a random clip from their array.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
public class Manager_Sound : MonoBehaviour {
    public static Manager_Sound s_Instance;

    public AudioMixer GlobalMixer;
    public AudioClip[] CarCrashEffect, CarEngine, CoinEffects, carStopEffects;
    public AudioSource topMenuBGM, gamePlayBGM, gameOverBGM;
    public AudioSource CoinEffect, ButtonEffect, BuyEffect,CoinBagEffect, CameraShoot;
    void Awake () {
        // Keeps the first instance across scene loads and destroys the GameObject of any later
        // copy.
        if (s_Instance == null) {
            s_Instance = this;
            DontDestroyOnLoad (this);
        } else if (this != s_Instance) {
            Destroy (gameObject);
        }
    }
    void Start () {
        ConfigAudio (GameDataManager.s_Instance.GetMusic (), GlobalConstants.MUSIC);
        ConfigAudio (GameDataManager.s_Instance.GetSFX (), GlobalConstants.SFX);
        topMenuBGM.Play ();
    }
    public  void Game_Menu_Music () {
        topMenuBGM.Play ();
        gamePlayBGM.Stop ();
        gameOverBGM.Stop ();
    }
    public  void Game_Play_Music () {
        gamePlayBGM.Play ();
        topMenuBGM.Stop ();
        gameOverBGM.Stop ();
    }
    public  void Game_Over_Music () {
        gameOverBGM.Play ();
        gamePlayBGM.Stop ();
    }

    public  void Play_Again_Music () {
        gamePlayBGM.Play ();
        gameOverBGM.Stop ();

    }
     public  void Effect_Coin_Colect () {
        // Stopping before playing restarts a clip that is still sounding.
        CoinEffect.Stop ();
        CoinEffect.Play ();
    }
    public  void Effect_Button_Push () {
        ButtonEffect.Stop ();
        ButtonEffect.Play ();
    }
    public  void EffectBuyItem () {
        BuyEffect.Stop ();
        BuyEffect.Play ();
    }
    public  void EffectCameraShoot () {
        CameraShoot.Stop ();
        CameraShoot.Play ();
    }

    public  void EffectCoinBag () {
        CoinBagEffect.Stop ();
        CoinBagEffect.Play ();
    }
    public  AudioClip GetCarEffectStop () {
        // Random.Range on ints excludes its upper bound, so every index is valid. An empty array
        // throws.
        int ran = Random.Range (0, carStopEffects.Length);
        return carStopEffects[ran];
    }
    public  AudioClip GetCarCrashEffect () {
        int ran = Random.Range (0, CarCrashEffect.Length);
        return CarCrashEffect[ran];
    }
    public  AudioClip GetCarEngineEffect () {
        int ran = Random.Range (0, CarEngine.Length);
        return CarEngine[ran];
    }
    public  AudioClip GetCoinEffect () {
        int ran = Random.Range (0, CoinEffects.Length);
        return CoinEffects[ran];
    }

    public void ConfigAudio (float value, string audioType) {
        // Maps a stored level to mixer decibels: 5 becomes 0 dB, 2.5 becomes -40 dB and 0 becomes
        // -80 dB.
        value = 80 * ((value / 5.0f) - 1.0f);
        GlobalMixer.SetFloat (audioType, value);
    }

}
