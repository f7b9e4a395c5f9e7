/*
 * Tag name strings shared as static fields so scripts compare tags consistently.
 */
using UnityEngine;

public class Global_Tags : MonoBehaviour {

  public static string Cars = "Cars";

  public static string Coins = "Coins";

  public static string ItemDroping = "ItemDroping";

  public static string Pool = "Pool";
}
