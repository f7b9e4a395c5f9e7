/*
 * Builds and hands out pooled objects for vehicles, crash pieces and flying items. As a persistent
 * singleton, it maps each vehicle prefab to a slot by transport ID in Start, clones every bought
 * transport into a car or boat pool, and creates fixed-size pools of pieces, particles and wheels.
 * Spawn methods reuse inactive clones; active vehicles are tracked so a Deactive event hides them
 * all. InitTransportData must run before the slot mapping, because the mapping reads the IDs it
 * sets.
 */
using System;
using System.Collections.Generic;
using ObserverFramework;
using UnityEngine;

/// <summary>
/// Named list of clones of one prefab; the spawn methods index objectList directly.
/// </summary>
[Serializable]
public class PoolObject {
  public string name = string.Empty;

  public List<GameObject> objectList;
}

public class Manager_Pool : MonoBehaviour {
  public static Manager_Pool sInstance;

  /// <summary>
  /// Prefabs whose object names must match TransportID members, since InitTransportData parses the
  /// names.
  /// </summary>
  public CarMovementController[] carList;

  public List<GameObject> carActivationList;

  public List<PoolObject> carPool;

  public List<PoolObject> boatPool;

  public GameObject tank;

  /// <summary>
  /// Prefabs reordered by transport ID with no slot for the tank, which is held separately in the
  /// tank field.
  /// </summary>
  public CarMovementController[] carListCopy;

  public int CopyPoolForEachCar = 5;

  public int copyPoolItem = 10;

  public int copyPoolPieces = 10;

  public Transform parentOfPieces;

  public GameObject firstPiece;

  public List<PoolObject> pieceCrack;

  public Transform parentOfItem;

  public GameObject particle;

  public GameObject wheel;

  public List<PoolObject> listItem;

  private int indexPieces = 0;

  private int indexItem = 0;

  void Awake() {
    if (sInstance == null) {
      DontDestroyOnLoad(gameObject);
      sInstance = this;
    }
    else {
      if (sInstance != this) {
        Destroy(gameObject);
      }
    }
  }

  void Start() {
    InitTransportData();

    this.RegisterListener(EventID.Deactive, (sender, param) => { DeactiveObjects(); });
    carPool = new List<PoolObject>();
    boatPool = new List<PoolObject>();
    pieceCrack = new List<PoolObject>();
    listItem = new List<PoolObject>();
    carListCopy = new CarMovementController[carList.Length];
    int idx = 0;

    for (int i = 0; i < carList.Length; i++) {
      idx = (int)carList[i].transportData.transportID;
      // IDs after Tank move down one slot: if Tank has value k, the transport with ID k+1 lands in
      // slot k.
      if (idx > (int)TransportID.Tank) {
        idx -= 1;
      }
      carListCopy[idx] = carList[i];
    }

    InstancePiece();
    InstanceParticle();
    AutoInstance();
  }

  void InitTransportData() {
    for (int i = 0; i < carList.Length; i++) {
      // Enum.Parse throws if a prefab's name is not a TransportID member, which ends Start early.
      carList[i].transportData.transportID = (TransportID)Enum.Parse(typeof(TransportID), carList[i].name);
    }
  }

  // instance pieces
  public void InstancePiece() {
    PoolObject p = new PoolObject();
    p.objectList = new List<GameObject>();

    // Pooling pieces
    for (int i = 0; i < copyPoolPieces; i++) {
      GameObject g = Instantiate(firstPiece);

      g.transform.SetParent(parentOfPieces);
      g.SetActive(false);

      p.objectList.Add(g);
    }

    pieceCrack.Add(p);
  }

  // instance particle
  public void InstanceParticle() {
    PoolObject p = new PoolObject();
    p.objectList = new List<GameObject>();

    // Pooling particle
    for (int i = 0; i < copyPoolItem; i++) {
      GameObject g = Instantiate(particle);

      g.transform.SetParent(parentOfItem);
      g.SetActive(false);

      p.objectList.Add(g);
      p.name = "Particle";
    }

    PoolObject w = new PoolObject();
    w.objectList = new List<GameObject>();

    // Pooling wheel
    for (int i = 0; i < copyPoolItem; i++) {
      GameObject g = Instantiate(wheel);

      g.transform.SetParent(parentOfItem);
      g.SetActive(false);

      w.objectList.Add(g);
      w.name = "Wheel";
    }

    listItem.Add(p);
    listItem.Add(w);
  }

  public void AutoInstance() {
    var transportList = GameDataManager.s_Instance.GetTransportList();

    for (int i = 0; i < transportList.Length; i++) {
      // Transports not bought get no pool, so SpawnRandom never picks them.
      if (transportList[i].isBought) {
        Instance(transportList[i]);
      }
    }
  }

  // instance car
  public void Instance(TransportData transportData) {
    int idx = (int)transportData.transportID;
    if (idx > (int)TransportID.Tank) {
      idx -= 1;
    }
    carListCopy[idx].transportData = transportData;
    PoolObject p = new PoolObject();
    p.objectList = new List<GameObject>();
    p.name = carListCopy[idx].name;
    // Pooling cars
    for (int i = 0; i < CopyPoolForEachCar; i++) {
      GameObject g = Instantiate(carListCopy[idx].gameObject);
      g.transform.SetParent(transform);
      g.SetActive(false);
      p.objectList.Add(g);
    }

    // IDs after Tank are boats; every other transport goes to the car pool.
    if (transportData.transportID > TransportID.Tank) {
      boatPool.Add(p);
      return;
    }

    carPool.Add(p);
  }

  // Spawn at RandomPoint
  public CarMovementController SpawnRandom(Transform SpawnPoint, float speed, bool isCar = true) {
    List<PoolObject> transportPool;

    if (isCar) {
      transportPool = carPool;
    }
    else {
      transportPool = boatPool;
    }

    // A random pool is picked first, then its first inactive clone; if every clone in that pool is
    // active the method returns null instead of trying another pool.
    int rand = UnityEngine.Random.Range(0, transportPool.Count);

    for (int i = 0; i < CopyPoolForEachCar; i++) {
      GameObject g = transportPool[rand].objectList[i];

      if (g.activeSelf == false) {
        g.transform.position = SpawnPoint.position;
        g.transform.rotation = SpawnPoint.rotation;
        g.GetComponent<TransportObject>().SetRandomColor();

        g.SetActive(true);
        CarMovementController car = g.GetComponent<CarMovementController>();
        car.SetDefaultSpeed(speed);
        // Tracked so DeactiveObjects can hide it; RemoveInactivate takes an entry back out of this
        // list.
        carActivationList.Add(g);
        return car;
      }
    }

    return null;
  }

  // Spawn at RandomPoint
  public CarMovementController SpawnTank(Transform SpawnPoint, float speed, bool isCar = true) {
    GameObject g = tank;

    // The single tank is reused, and null comes back while it is already active.
    if (g.activeSelf == false) {
      g.transform.position = SpawnPoint.position;
      g.transform.rotation = SpawnPoint.rotation;

      g.SetActive(true);
      CarMovementController car = g.GetComponent<CarMovementController>();
      car.SetDefaultSpeed(speed);
      return car;
    }

    return null;
  }

  // Deactive pool pieces
  public void DeactiveAllPieces() {
    for (int i = 0; i < pieceCrack[0].objectList.Count; i++) {
      pieceCrack[0].objectList[i].SetActive(false);
    }
  }

  // Spawn Piece
  public void SpawnPieceCrack(Vector3 spawnPoint, Material mat) {
    // Walks the pool as a ring: the index advances on every call, and if the slot it lands on is
    // still active that call spawns nothing. With 10 pieces, the 11th call reuses slot 0.
    GameObject p = pieceCrack[0].objectList[indexPieces++];

    if (p.activeSelf == false) {
      p.transform.position = spawnPoint;
      p.GetComponent<Piece_Auto>().ChangeColorOfPiece(mat);
      p.SetActive(true);
    }

    if (indexPieces >= copyPoolPieces) {
      indexPieces = 0;
    }
  }

  public void SpawnItem(Vector3 spawnPoint, int id) {
    // One ring index is shared by all item pools, so particle and wheel spawns advance the same
    // counter; id 0 is the particle pool and id 1 the wheel pool, from the order in
    // InstanceParticle.
    GameObject g = listItem[id].objectList[indexItem++];

    if (g.activeSelf == false) {
      g.transform.position = spawnPoint;
      g.SetActive(true);
    }

    if (indexItem >= copyPoolItem) {
      indexItem = 0;
    }
  }

  public void SpawnWheel(Vector3 spawnPoint) {
    Debug.Log("Spawn Wheel");
    // The bound is redrawn on each pass, so between zero and two wheels spawn: the first needs a
    // roll of 1 or 2 and the second a roll of 2.
    for (int i = 0; i < UnityEngine.Random.Range(0, 3); i++) {
      SpawnItem(spawnPoint, 1);
    }
  }

  // Deactive objects when return to menu
  public void DeactiveObjects() {
    // Hides every tracked vehicle and the tank, then clears the list; runs on the Deactive event
    // posted by replay and return to menu.
    foreach(var item in carActivationList) {
      item.SetActive(false);
    }

    tank.SetActive(false);
    carActivationList.Clear();
  }

  public void RemoveInactivate(GameObject obj) {
    carActivationList.Remove(obj);
  }
}
