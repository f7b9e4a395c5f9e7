/// <summary>
/// Holds fixed strings and numbers shared across the game: storage keys for coins and the
/// first-load flag, rich-text messages for shop, purchase and video-reward popups, labels for the
/// high-score and map-editing screens, audio setting names, and counts such as maps, buildings and
/// transports. The size tags inside the messages are Unity UI rich-text markup.
/// </summary>
public class GlobalConstants {
  public const string KEY_COIN = "coin";

  public const string KEY_FIST_LOAD = "FirstBlood";

  public const string NOT_ENOUGH_COIN = "<size=35>Not enough coin!</size>";

  public const string NEDD_UNLOCK = "<size=40>You have to\n unlock it first!</size>";

  public const string PURCHASE_COIN = "Congratulation!\n<size=25>You got</size>\n";

  public const string PURCHASE_FAIL = "Purchase has Failed!\nNot complete!\n";

  public const string WATCH_VIEDEO_RECIEVED = "Congratulation!\n<size=25>Recieved</size>\n";

  public const string WATCH_VIEDEO_SKIPPED = "Failed! Not complete!\n Recieved\n";

  public const string WATCH_VIEDEO_FAILED = "Failed! Not complete!\n Recieved\n";

  public const string VIEW_MAP = "Edit Map";

  public const string HIGH_SCORE = "High Score";

  public const string NEW_HIGH_SCORE = "New High Score";

  public const string NEED_COMPLETE_TUTORIAL = "Please complete tutorial first";

  public const string IOS_LINK = "https://itunes.apple.com/us/app/rush-hour-city-3d/id1211152814";

  public const int VIDEOBONUS = 80;

  public const int AMOUNT_MAP = 4;

  public const int AMOUNT_BUILDING = 28;

  public const float EPSILON = 0.05f;

  public const string MUSIC = "Music Volume";

  public const string SFX = "SFX Volume";

  public const int AMOUNT_TRANSPORT = 28;
}
