/*
 * Resolves layer names to layer indices once in Awake and keeps them in static fields for other
 * scripts to compare against; until that Awake runs every field reads 0, and a layer name not
 * defined in the project yields -1.
 */
using UnityEngine;

public class Global_Layers : MonoBehaviour
{

    public static int Ground;
    public static int CoinPool;
    public static int Cars;
    public static int Tutorial;
    public static int Limited;
    public static int Coin;
    public static int Tank;
    // Use this for initialization
    void Awake()
    {
        Ground = LayerMask.NameToLayer ("Ground");
        CoinPool = LayerMask.NameToLayer ("CoinPool");
        Coin = LayerMask.NameToLayer( "Coin" );
        Cars = LayerMask.NameToLayer( "Cars" );
        Tutorial = LayerMask.NameToLayer ("Tutorial");
        Limited = LayerMask.NameToLayer( "Limited" );
        Tank = LayerMask.NameToLayer ("Tank");

    }
}
