/*
 * Runs a single play session: it loads the chosen map and the saved coin count on Start, tracks
 * score, coins and rush count as cars and coins report in through AddScore and AddCoin, and drives
 * the pause, resume, replay, menu and game-over transitions. Each transition posts a GameStatus
 * event so listeners such as the settings object update the shared status, then shows or hides UI,
 * banners and music. GameOver also records achievements, reports the score and logs an analytics
 * score bucket.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ObserverFramework;

public class Game_Manager : MonoBehaviour {

  public static float s_CameraZoomTime = 2;
  public static float s_CameraDetectEspilon = 0.1f;

  public int ScoreEachCar = 1;
  public int ScoreEachCoin = 3;

  public int score;

  public int currentCoin;

  public int rushs;

  public Material[] SelectedCarColor;

  public GameObject[] HideObjectWhenOver;

  public GameObject[] HideObjectWhenScreenShoot;

  public GameObject[] HideObjectWhenViewMapShareFB;

  public float ItemDropRate = 3.0f;

  public Text GameOver_HighScore;

  public Text GameOver_Text_HighScore;

  public Text GameOver_Coins;

  public Text GameOver_Rush;

  public GameObject GameOver_Image_HighScore;

  public int carCount = 0;

  public int carCountSpawn = 0;

  public Text Text_Score;

  public Text Text_Coins;

  public GameObject Panel_GameOver;

  /// <summary>
  /// Orthographic size the game-over camera grows toward, indexed by the selected map ID, so it
  /// needs one entry per map.
  /// </summary>
  float[] posCamGameOver = { 30f, 32.5f, 36f, 34f }; 
  Vector3 rotationCamera = new Vector3(35, 0, 0);

  float speed = 5f;

  public GameObject[] listMap;

  public static Game_Manager sInstance;

  /// <summary>
  /// Static, so the count of game overs survives scene reloads and drives the interstitial shown
  /// every fifth time.
  /// </summary>
  private static int GameOverCount = 0;

  private int coinCollected = 0;

  public GameObject countdown;

  /// <summary>
  /// Score thresholds from the high-score achievement levels, used only to pick the analytics
  /// bucket in GameOver.
  /// </summary>
  private int[] listScoreLevel;

  void Awake() {
    sInstance = this;
  }
 
  // Use this for initialization
  void Init() {
    listMap = GameDataManager.s_Instance.mapPrefabs;
  }

  // Use this for initialization
  void Start () {
    Init();
    currentCoin = GameDataManager.s_Instance.GetCoin();
    UpdateText(Text_Coins, currentCoin);
    ShowMap();
    listScoreLevel = GameDataManager.s_Instance.GetAchievementList()[(int)AchievementID.HighScore].pointLevel;

  }

  // Update is called once per frame
  void Update() {
    if (Global_Settings.s_GameStatus ==  GameStatus.GameOver) {
      // While the game is over the camera spins about its vertical axis at speed degrees per
      // second and widens its view by one unit per second until it passes the map's limit; a limit
      // of 30 reached from a size of 25 takes about five seconds.
      Camera.main.transform.Rotate(0, speed * Time.deltaTime, 0);

      if (Camera.main.orthographicSize <= posCamGameOver[(int)ChooseMapManager.s_MapSelectedID]) {
        Camera.main.orthographicSize += Time.deltaTime;
      }
    }
  }
  
  void OnApplicationPause(bool pauseStatus) {
    // Only a pause during active play opens the pause menu; pausing from the menu or after game
    // over does nothing.
    if (pauseStatus == true && Global_Settings.s_GameStatus == GameStatus.Playing) {
      GamePause();
    }
  }

  public void Play() {
    this.PostEvent(EventID.GameStatus, GameStatus.Playing);
    coinCollected = 0;
    UI_Manager_GamePlay.s_Instance.scorePanel.SetActive(true);
    UI_Manager_GamePlay.s_Instance.ui_GamePlay_ButtonPause.ActiveGameObject();
    Plugin.AdmobController.instance.hideBanner();
  }

  public void UpdateText(Text text, int value) {
    if (text != null) {
      text.text = value + string.Empty;
    }
  }

  public void GamePause() {
    if (UI_Manager_GamePlay.s_Instance.ui_Gameplay_Setting != null) {
      UI_Manager_GamePlay.s_Instance.ui_Gameplay_Setting.ShowPanel();
      UI_Manager_GamePlay.s_Instance.ui_GamePlay_ButtonPause.DeactiveGameObject();
    }

    // Freezing time stops gameplay; PlayAgain and TopMenu set the scale back to 1, while
    // GameResume leaves it unchanged and only shows the countdown.
    Time.timeScale = 0;

    Plugin.AdmobController.instance.showBanner();

    this.PostEvent(EventID.GameStatus, GameStatus.Pause);
  }

  public void GameResume() {
    UI_Manager_GamePlay.s_Instance.ui_Gameplay_Setting.DeactiveGameObject();
    this.PostEvent(EventID.GameStatus, GameStatus.Playing);
    Plugin.AdmobController.instance.hideBanner();

    if (UI_Manager_GamePlay.s_Instance.ui_Gameplay_Setting != null) {
      CountDown();
    }
  }

  void CountDown() {
    countdown.SetActive(true);
  }

  // Reset Car Count
  public void ResetScoreRush() {
    rushs = 0;
    carCount = 0;
    score = 0;
    UpdateText(Text_Score, score);
  }

  /// <summary>
  /// Each coin adds ScoreEachCoin to the score, one to the saved coin total and one to the
  /// per-round count logged at game over.
  /// </summary>
  public void AddCoin() {
    Manager_Sound.s_Instance.Effect_Coin_Colect();
    score += ScoreEachCoin;
    currentCoin++;
    coinCollected++;

    ChangeCoinValue(currentCoin);
  }

  /// <summary>
  /// Saves the total on every change, then refreshes the coin text.
  /// </summary>
  public void ChangeCoinValue(int value) {
    currentCoin = value;
    GameDataManager.s_Instance.SaveCoin(currentCoin);
    UpdateText(Text_Coins, currentCoin);
  }

  /// <summary>
  /// carCount feeds the map's level-up check and is cleared by ResetScoreRush; carCountSpawn is
  /// counted separately and cleared in PlayAgain.
  /// </summary>
  public void AddScore(int value = 1) {
    score += value;
    carCount++;
    carCountSpawn++;
    MapManager.s_Instance.CheckLeveUp(carCount);
    UpdateText(Text_Score, score);
  }

  /// <summary>
  /// Restores a fresh round in the same scene: clears debris, unfreezes time, posts Deactive so the
  /// pool hides live vehicles, resets the camera, hides coins and panels, zeroes the counters and
  /// starts the countdown.
  /// </summary>
  public void PlayAgain() {
    Manager_Pool.sInstance.DeactiveAllPieces();

    Time.timeScale = 1;
    this.PostEvent(EventID.Deactive);

    ResetCameraToPlay();

    carCountSpawn = 0;
    Manager_Sound.s_Instance.Play_Again_Music();

    UI_Manager_GamePlay.s_Instance.gameOverPanel.SetActive(false);
    UI_Manager_GamePlay.s_Instance.ui_Gameplay_Setting.DeactiveGameObject();
    Coins_Pool_Manager.s_Instance.DeactiveCoins();
    ResetScoreRush();
    UI_Countdown.sInstance.StartGame();
  }

  public void TopMenu() {
    Time.timeScale = 1;
    this.PostEvent(EventID.Deactive);
    // LoadScene finishes on a later frame, so the InMenu status posted next is already set when
    // the menu scene starts.
    SceneManager.LoadScene(Scene_Manager.SceneMenu);
    this.PostEvent(EventID.GameStatus, GameStatus.InMenu);
    Manager_Sound.s_Instance.Game_Menu_Music();
  }

  public void ResetCameraToPlay() {
    Camera.main.transform.position = Vector3.zero;

    Camera.main.transform.localEulerAngles = rotationCamera;

    Camera.main.orthographicSize = MapManager.s_Instance.cameraSizes[0];

    UI_Manager_GamePlay.s_Instance.CheckCountDownAndTutorial();
  }

  /// <summary>
  /// Strictly greater, so tying the stored best is not a new high score; a new best is saved at
  /// once.
  /// </summary>
  public bool CheckHighScore(int score) {
    if (score > AchievementManager.s_Instance.GetValueAchievement(AchievementID.HighScore)) {
      AchievementManager.s_Instance.SaveAchievementData(AchievementID.HighScore, score);
      return true;
    }
    return false;
  }

  public void ShowLeaderboard() {
    if (Plugin.GameServiceController.islogin) {
      Plugin.GameServiceController.instance.ShowLeaderboard();
    } else {
      Plugin.GameServiceController.instance.LoginAndShowLeaderboard();
    }
  }

  public void GameOver() {
    // Guards against a second call in the same round, since posting the event below makes the
    // settings listener set GameOver.
    if (Global_Settings.s_GameStatus == GameStatus.GameOver) {
      return;
    }

    this.PostEvent(EventID.GameStatus, GameStatus.GameOver);

    GoogleAnalyticsV4.instance.LogEvent(
      LogCategoly.GamePlay.ToString(),
      "Collect Coins ",
      coinCollected + " coins",
      1
      );
    Plugin.AdmobController.instance.showBanner();

    for (int i = 0; i < HideObjectWhenOver.Length; i++) {
      if (HideObjectWhenOver[i]) {
        HideObjectWhenOver[i].SetActive(false);
      }
    }

    UI_Manager_GamePlay.s_Instance.ui_GamePlay_ButtonPause.DeactiveGameObject();

    UpdateText(GameOver_Coins, currentCoin);
    UpdateText(GameOver_Rush, rushs);

    // Rush count is cumulative across rounds: this round's rushes are added to the stored
    // achievement value.
    int savedRush = rushs + AchievementManager.s_Instance.GetValueAchievement(AchievementID.RushCar);
    AchievementManager.s_Instance.SaveAchievementData(AchievementID.RushCar, savedRush);
    Plugin.GameServiceController.instance.ReportScore(score);

    if (CheckHighScore(score)) {
      GameOver_Text_HighScore.text = GlobalConstants.NEW_HIGH_SCORE;
      GameOver_Image_HighScore.SetActive(true);
    } else {
      GameOver_Text_HighScore.text = GlobalConstants.HIGH_SCORE;
      GameOver_Image_HighScore.SetActive(false);
    }

    UpdateText(GameOver_HighScore, AchievementManager.s_Instance.GetValueAchievement(AchievementID.HighScore));

    UI_Manager_GamePlay.s_Instance.gameOverPanel.SetActive(true);

    Manager_Sound.s_Instance.Game_Over_Music();
    
    // show admob every 5 play
    GameOverCount++;
    // The fifth, tenth, fifteenth and later multiples of five game overs show an interstitial.
    if (GameOverCount % 5 == 0) {
      Plugin.AdmobController.instance.showInterstitial();
    }
    // write score log through GA
    if (score < listScoreLevel[0]) {
      GoogleAnalyticsV4.instance.LogEvent(
        LogCategoly.Score.ToString(),
        "Score ",
        "0~" + listScoreLevel[0],
        1
        );

      return;
    }

    for (int i = 1; i < listScoreLevel.Length; i++) {
      if (score < listScoreLevel[i]) {
        GoogleAnalyticsV4.instance.LogEvent(
          LogCategoly.Score.ToString(),
          "Score ",
          listScoreLevel[i - 1] + "~" + listScoreLevel[i],
          1
          );

        return;
      }
    }
    GoogleAnalyticsV4.instance.LogEvent(
      LogCategoly.Score.ToString(),
      "Score ",
      ">" + listScoreLevel[listScoreLevel.Length - 1],
      1
      );
  }

  /// <summary>
  /// Spawns the selected map prefab and shows only the matching merged model; the map ID indexes
  /// both arrays, so they must share one order.
  /// </summary>
  private void ShowMap() {
    GameObject currentMap = Instantiate(listMap[(int)ChooseMapManager.s_MapSelectedID], Vector3.zero, Quaternion.identity);
    currentMap.SetActive(true);
    for (int i = 0; i < GameDataManager.s_Instance.mapMergedModel.Length; i++) {
      GameDataManager.s_Instance.mapMergedModel[i].SetActive(false);
    }
    GameDataManager.s_Instance.mapMergedModel[(int)ChooseMapManager.s_MapSelectedID].SetActive(true);
  }
}
