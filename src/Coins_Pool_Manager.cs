/*
 * Keeps a pool of coin objects cloned from the first list entry and drops coins behind cars that
 * leave this object's trigger while at full acceleration. In the menu state, a car entering the
 * trigger is pushed to maximum acceleration and the map spawns again. Start reads the map
 * manager's spawn rate and fills the pool, so Spawn hands out nothing before Start has run.
 */
using System;
using System.Collections.Generic;
using ObserverFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Coins_Pool_Manager : MonoBehaviour {
  public static Coins_Pool_Manager s_Instance;
  
  public List<GameObject> CoinList;

  /// <summary>
  /// Number of clones added in Start, so the pool holds this many coins besides the template.
  /// </summary>
  public const int AMOUNT_COINT = 15;

  public const float POS_Y_COIN = 8f;
  int MAX_COIN_SPAWN_RATE;

  void Awake() {
    s_Instance = this;
  }

  // Use this for initialization 
  void Start() {
    MAX_COIN_SPAWN_RATE = MapManager.s_Instance.coinSpawnRate;
    // The entry at index 0 is the template; it is hidden here and never handed out by Spawn, which
    // starts at index 1.
    CoinList[0].SetActive(false);

    for (int i = 0; i < AMOUNT_COINT; i++) {
      GameObject g = Instantiate(CoinList[0]);
      g.name = CoinList[0].name;
      g.transform.SetParent(transform);
      CoinList.Add(g);
    }

    if (Global_Settings.s_GameStatus == GameStatus.InMenu) {
      MapManager.s_Instance.Spawn();
    }
  }

  // spawn coin pool's locations 
  public void Spawn(Vector3 Pos) {
    // Takes the first inactive coin; if every coin is active the request is dropped silently.
    for (int i = 1; i < CoinList.Count; i++) {
      if (CoinList[i].activeSelf == false) {
        CoinList[i].transform.position = Pos;
        CoinList[i].SetActive(true);
        Manager_Sound.s_Instance.Effect_Coin_Colect();
        return;
      }
    }
  }

  void OnTriggerEnter(Collider other) {
    if (other.gameObject.layer != Global_Layers.Cars || Global_Settings.s_GameStatus != GameStatus.InMenu) {
      return;
    }

    CarMovementController c = other.GetComponent<CarMovementController>();
    if (!c || c.isAccelerationMax) {
      return;
    }
    c.AccelerateMax();

    MapManager.s_Instance.Spawn();
  }

    // if car is not going straight, when it is on trigger exit, the coin will be spawn 
  void OnTriggerExit(Collider other) {

    if (other.gameObject.layer == Global_Layers.Cars || other.gameObject.layer == Global_Layers.Tank) {
      // this is for boat
      if (other is CapsuleCollider) {
        return;
      }
      CarMovementController c = other.GetComponent<CarMovementController>();
      if (c) {
        c.isGettingTrigged = true;
      }

      // The int overload of Random.Range excludes the maximum, so with a rate of 4 a roll of 0
      // comes up one time in four, and with a rate of 1 every qualifying exit spawns a coin.
      int rate = UnityEngine.Random.Range(0, MAX_COIN_SPAWN_RATE);
      if (rate == 0 && c && c.isAccelerationMax) {
        Spawn(new Vector3(c.posRayBack.x,POS_Y_COIN, c.posRayBack.z));
      }
    }
  }

  public void DeactiveCoins() {
    for (int i = 0; i < CoinList.Count; i++) {
      if (CoinList[i].activeSelf) {
        CoinList[i].SetActive(false);
      }
    }
  }
}
