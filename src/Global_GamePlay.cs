/*
 * Static tuning values read by other scripts; Auto_Remove_Coin is a coin's lifetime in seconds.
 */
using UnityEngine;

public class Global_GamePlay : MonoBehaviour
{
	public static float Car_Flying = 0.1f;
    public static float Auto_Remove_Coin = 5f;
    public static float Car_Max_Speed = 120;
}
