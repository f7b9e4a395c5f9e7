/*
 * Runs a three-second countdown each time its object is enabled, posting the CountDown status at
 * the start. At zero it hides the object, restores Time.timeScale to 1, posts Playing and shows
 * the pause button.
 */
using UnityEngine;
using UnityEngine.UI;
using ObserverFramework;

public class Game_Countdown : MonoBehaviour
{
    public Text textCountdown;

    // Seconds
    const float MAX_TIME = 1f;
    float perTimeCountDown;
    int time = 3;
    void OnEnable()
    {
        // Stop game
        this.PostEvent(EventID.GameStatus, GameStatus.CountDown);
        time = 3;
        textCountdown.text = "" + time;
        // Reset time count
        perTimeCountDown = MAX_TIME;
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the count running while Time.timeScale is 0. Each elapsed second
        // decrements time, so 3 becomes 2, 1, then 0 after about three seconds.
        perTimeCountDown -= Time.unscaledDeltaTime;
        if (perTimeCountDown <= 0)
        {
            perTimeCountDown = MAX_TIME;
            time--;
            textCountdown.text = time.ToString();
            if (time == 0)
            {
                gameObject.SetActive(false);
                // Resume game
                Time.timeScale = 1;
                
                this.PostEvent(EventID.GameStatus, GameStatus.Playing);
                // Active button pause
                UI_Manager_GamePlay.s_Instance.ui_GamePlay_ButtonPause.ActiveGameObject();
            }
        }
    }
}
