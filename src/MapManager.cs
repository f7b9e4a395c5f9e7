/*
 * Runs one map scene. Start gives every building slot its index as ID, adds sell signs in view
 * mode, and rebuilds the saved buildings. During play, Update starts a spawn wave each time
 * spawnRate elapses, and each vehicle goes to a random free lane. CheckLeveUp raises speed, spawn
 * frequency and lane count as the car count grows. A Playing status event resets that state, and a
 * Deactive event stops pending spawns. OnDisable removes both listeners and clears the static
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ObserverFramework;
using UnityEngine;

public class MapManager : MonoBehaviour {
    /// <summary>
    /// Clear distance added to half a vehicle's collider length before its lane can be used again.
    /// </summary>
    public const float SAFERANGEBETWEEN2CAR = 6f;
    public MapID mapID;
    public Material selectBuildingPosition;
    public LayerMask layerMaskBuilding;
    public bool LockCarList;
    public static MapManager s_Instance;
    public BuildingPosition[] buildingPositionList;
    public SpawnPosition[] spawnPosList, spawnTank;
    public Transform parent;
    /// <summary>
    /// OnEnable applies element 0 as the camera's orthographic size.
    /// </summary>
    public float[] cameraSizes;
    public GameObject parentOfSells;

    [SerializeField]
    public float defaultSpawnRate = 2f,
        spawnRate = 2;

    [SerializeField]
    public float defaultCarStartSpeed = 20f,
        carStartSpeed = 20f;

    [SerializeField]
    public int coinSpawnRate = 4;

    [SerializeField]
    public int startSpawnLaneAmount = 2;

    [SerializeField]
    int m_SpawnAmountEachWave = 2;

    [SerializeField]
    int m_SpeedUpStep = 8;
    [SerializeField]
    float m_SpeedEachLevel = 0.2f;
    [SerializeField]
    float maximumCarStartSpeed = 10f;

    [SerializeField]
    int m_SpawnRateStep = 11;

    [SerializeField]
    int m_SpawnRateStepIncrease = 4;

    [SerializeField]
    float m_SpawnRateEachLevel = 0.03f;

    [SerializeField]
    float m_MinimumSpawnRate = .5f;

    [SerializeField]
    int m_SpawnPointIncreaseStep = 20;

    /// <summary>
    /// Starts at -1 so the first pick is never rejected as a repeat lane.
    /// </summary>
    int m_LastSpawnPos = -1;

    float m_CurrentTime;

    [SerializeField]
    public int spawnLevel;

    /// <summary>
    /// Each entry is the number of leading spawnPosList lanes open at that level, and spawnLevel
    /// indexes this list.
    /// </summary>
    [SerializeField]
    public int[] spawnLevelList;

    int m_CountSpawn;
    /// <summary>
    /// Upper limit on vehicles spawned after game over.
    /// </summary>
    int m_MaxSpaw;

    int m_MinCarSpawn = 40;
    int m_MaxCarSpawn = 50;
    int m_RandSpawnTank = 40;
    System.Action<Component, object> m_OnGameStatus, m_OnDeactive;
    void OnEnable () {
        s_Instance = this;
        Camera.main.orthographicSize = cameraSizes[0];
        // Integer Random.Range excludes the maximum, so the tank interval is 40 to 49 cars.
        m_RandSpawnTank = Random.Range (m_MinCarSpawn, m_MaxCarSpawn);

        // The lambdas are stored so OnDisable can remove the same delegates.
        this.RegisterListener (EventID.GameStatus, m_OnGameStatus = (sender, param) => Reset ((GameStatus) param));
        this.RegisterListener (EventID.Deactive, m_OnDeactive = (sender, param) => StopSpawning());

    }

    List<PositionData> m_PosBuiltDataList;
    void Start () {
        //spawn sell
        for (int i = 0; i < buildingPositionList.Length; i++) {
            BuildingPosition pos = buildingPositionList[i];
            // Each slot's ID equals its array index, which Init uses to find the slot for saved
            // data.
            pos.positionData.positionID = (PositionID) System.Enum.ToObject (typeof (PositionID), i);

            if (Global_Settings.s_GameStatus == GameStatus.ViewMap) {
                GameObject temp = Instantiate (BuildMapManager.s_Instance.signSell);
                temp.transform.position = pos.transform.position;
                temp.transform.SetParent (parentOfSells.transform);
                pos.gameObjectSignSell = temp;
            }

        }
        if(Global_Settings.s_GameStatus == GameStatus.ViewMap) 
        {
            parentOfSells.SetActive(true);
        }
        
        spawnRate = defaultSpawnRate;
        carStartSpeed = defaultCarStartSpeed;
        // LoadData must come before Init, which iterates the loaded list.
        m_MaxSpaw = GameDataManager.s_Instance.GetMaxSpawn ();
        LoadData ();
        Init ();
    }

    void LoadData () {
        m_PosBuiltDataList = GameDataManager.s_Instance.GetBuildingPosDataList(mapID);

    }

    void Init () {
        foreach (var positionData in m_PosBuiltDataList) {
            // Saved data replaces the slot's data first, so BuildBuilding reads the saved building
            // ID and rotation.
            buildingPositionList[(int) positionData.positionID].positionData = positionData;
            AddBuilding (buildingPositionList[(int) positionData.positionID]);
        }
    }
    //event reset map game
    void Reset (GameStatus state) {
        Debug.Log ("State = " + state);

        // GameOver changes nothing here, so the timer keeps feeding Update's capped after-game
        // spawns.
        if (state == GameStatus.GameOver) {
            return;
        } else if (state == GameStatus.Playing) {
            StopAllCoroutines ();
            spawnLevel = 0;
            spawnRate = defaultSpawnRate;
            m_CountSpawn = 0;
            Game_Manager.sInstance.carCount = 0;
            carStartSpeed = defaultCarStartSpeed;
            foreach (SpawnPosition spawnPosition in spawnPosList) {
                // Clearing the last vehicle makes every lane ready for the first wave.
                spawnPosition.lastSpawnedVehicle = null;
            }
            StopAllCoroutines ();
            SpawnByLane (startSpawnLaneAmount);
        }

    }

    public void AddBuilding (BuildingPosition buildingPosition) {
        BuildMapManager.s_Instance.BuildBuilding (buildingPosition, parent);
    }
    void Update () {
        // Spawns during play, and after game over until m_CountSpawn reaches m_MaxSpaw. With two
        // vehicles per wave and a limit of 6, three more waves come.
        if (
            Global_Settings.s_GameStatus == GameStatus.Playing ||
            (Global_Settings.s_GameStatus == GameStatus.GameOver && m_CountSpawn < m_MaxSpaw)
        ) {
            m_CurrentTime += Time.deltaTime;
            if (m_CurrentTime >= spawnRate) {
                SpawnByLane (m_SpawnAmountEachWave);
                if (Global_Settings.s_GameStatus == GameStatus.GameOver) {
                    m_CountSpawn += m_SpawnAmountEachWave;
                }
                // The timer resets to zero, so time beyond spawnRate is not carried into the next
                // wave.
                m_CurrentTime = 0;

            }
        }

    }

    public void CheckLeveUp (int CarCount) {
        // Each rule fires when the count is a multiple of its step. At 88 cars, speed rises by 0.2
        // and the spawn interval falls by 0.03, but the lane count stays.
        if (CarCount % m_SpeedUpStep == 0 && carStartSpeed < maximumCarStartSpeed) {
            Debug.Log ("Level up : Speed !!");
            carStartSpeed += m_SpeedEachLevel;
        }

        if (CarCount % m_SpawnRateStep == 0 && spawnRate >= m_MinimumSpawnRate) {
            Debug.Log ("Level up : SpawnRate !!");
            spawnRate -= m_SpawnRateEachLevel;
        }
        if (CarCount % m_SpawnPointIncreaseStep == 0) {

            Debug.Log ("Level up : SpawnPoint !!");
            spawnLevel++;
            // Clamped to the last index of spawnLevelList.
            spawnLevel = Mathf.Min (spawnLevelList.Length - 1, spawnLevel);
        }

        int ranTank = Random.Range (0, spawnTank.Length);
        // A tank is launched at a random tank position whenever the count is a multiple of
        // m_RandSpawnTank.
        if (spawnTank.Length > 0 && CarCount % m_RandSpawnTank == 0) {
            Debug.Log ("Spawn Tank !!!!");
            Manager_Pool.sInstance.SpawnTank (spawnTank[ranTank].transform, carStartSpeed, true);

        }
    }
    bool IsLaneReadyForSpawn (SpawnPosition pos) {
        if (pos.lastSpawnedVehicle == null)
            return true;

        // Ready once the last vehicle is farther from the lane than half its collider depth plus
        // the safe gap. A depth of 4 needs more than 8 units.
        if (Vector3.Distance (pos.transform.position, pos.lastSpawnedVehicle.transform.position) >
            pos.lastSpawnedVehicle.m_BoxCollider.size.z * .5f + SAFERANGEBETWEEN2CAR)
            return true;
        else
            return false;
    }
    IEnumerator SpawRandomPos (float waitTime = 0) {
        yield return new WaitForSeconds (waitTime);
        int ran = Random.Range (0, spawnLevelList[spawnLevel]);
        // Redraws once per frame until it finds a lane that differs from the previous one and is
        // clear.
        while (ran == m_LastSpawnPos || !IsLaneReadyForSpawn (spawnPosList[ran])) {
            ran = Random.Range (0, spawnLevelList[spawnLevel]);
            yield return new WaitForEndOfFrame ();
        }
        m_LastSpawnPos = ran;
        bool isCar = spawnPosList[ran].spawnPositionID == SpawnPositionID.SpawnCar;

        // The vehicle is stored so that the next readiness check measures from it.
        spawnPosList[ran].lastSpawnedVehicle = Manager_Pool.sInstance.SpawnRandom (spawnPosList[ran].transform, carStartSpeed, isCar);
        yield return null;
    }
    public void SpawnByLane (int lane) {
        for (
            int i = 0; i < lane; i++) {
            // Staggers the vehicles. With spawnRate 2, lane 0 waits 0 to 0.6 s and lane 1 waits
            // 0.6 to 1.2 s.
            StartCoroutine (SpawRandomPos (Random.Range (spawnRate * 0.3f * i, spawnRate * 0.3f * (i + 1))));
        }
    }
    void OnDisable () {
        this.RemoveListener (EventID.GameStatus, m_OnGameStatus);
        this.RemoveListener (EventID.Deactive, m_OnDeactive);
        StopAllCoroutines ();
        // Clears the static reference so other code does not reach a disabled map.
        s_Instance = null;
    }

    public void StopSpawning()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Starts one spawn with no delay.
    /// </summary>
    public void Spawn()
    {
        StartCoroutine(SpawRandomPos());
    }
}
