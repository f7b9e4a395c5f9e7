/*
 * Holds the global game status in one persistent object: the first instance survives scene loads,
 * listens for GameStatus events and copies each new status into s_GameStatus, which other scripts
 * read, while later instances destroy themselves. SetState also logs analytics screens and the
 * length of each play from its first Playing state to GameOver. Quitting logs the total open time
 * and saves all game data.
 */
using UnityEngine;
using ObserverFramework;

public class Global_Settings : MonoBehaviour {
  public static float sCameraZoomTime = 2.0f;

  public static string Global_GooglePlay = "http://play.google.com/store/apps/details?id=com.pelvotec.dev.trafficcontrol";

  public static string Global_AppStore = "https://itunes.apple.com/us/app/rush-hour-traffic-control/id1071361948?l=ja&ls=1&mt=8";

  public static Global_Settings s_Instance;

  public static GameStatus s_GameStatus;

  private bool isPlaying = false;
  private bool isInGamePlay = false;
  private float timeStart;

  void Awake() {
    Application.targetFrameRate = 60;

    if (s_Instance == null) {
      DontDestroyOnLoad(gameObject);
      s_Instance = this;
      this.RegisterListener(EventID.GameStatus, (sender, param) => SetState((GameStatus)param));
      this.PostEvent(EventID.GameStatus, GameStatus.InMenu);
    }
    else {
      if (s_Instance != this) {
        Destroy(this.gameObject);
      }
    }
  }

  public void SetState(GameStatus state) {
    s_GameStatus = state;
    switch (state) {
      case GameStatus.InMenu:
      isInGamePlay = false;
      GoogleAnalyticsV4.instance.LogScreen("Main Menu");
      break;

      case GameStatus.Playing:
      // isPlaying stops the start time from resetting when play resumes after a pause, so the
      // logged span runs from the first Playing state to GameOver.
      if (isPlaying == false) {
        timeStart = Time.time;
        isPlaying = true;
      }

      // Logged once per visit from the menu, since only InMenu clears this flag.
      if (isInGamePlay == false) {
        isInGamePlay = true;
        GoogleAnalyticsV4.instance.LogScreen("Gameplay");
      }
      break;

      case GameStatus.GameOver:
      isPlaying = false;
      GoogleAnalyticsV4.instance.LogTiming(LogCategoly.Time.ToString(),
        (long)(Time.time - timeStart),
        "Time",
        "Play"
      );
      GoogleAnalyticsV4.instance.LogTiming(LogCategoly.Time.ToString(),
        (long)(Time.time - timeStart),
        ChooseMapManager.s_MapSelectedID.ToString(),
        "Played time"
      );

      break;

      case GameStatus.ViewMap:
      GoogleAnalyticsV4.instance.LogScreen("Edit Map");
      break;

    }
  }

  void OnApplicationQuit() {
    // write time played through GoogleAnalytics
    GoogleAnalyticsV4.instance.LogTiming(LogCategoly.Time.ToString(),
     (long)Time.time,
     "Time",
     "Open"
     );

    GameDataManager.s_Instance.SaveAll();
  }
}
