/*
 * Keeps the game's save state as five status groups (assets, volume and settings, transports,
 * maps, achievements). Each group is stored as JSON through ObscuredPrefs and merged into
 * inspector-set catalog arrays. Awake loads the groups, then SyncData copies bought flags, built
 * positions and achievement progress onto transportList, mapList and achievementList. Each Save
 * method changes one group in memory and rewrites that whole group. On a first run nothing is
 * loaded and the inspector defaults are saved instead. Start then writes the first-load key, so
 * later launches load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ObserverFramework;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameDataManager : MonoBehaviour
{
    public static GameDataManager s_Instance;

    [SerializeField]
    TransportData[] transportList;
    [SerializeField]
    BuildingData[] buildingList;
    [SerializeField]
    MapData[] mapList;
    [SerializeField]
    Achievement[] achievementList;
    [SerializeField]
    VolumeStatus volumeStatus;
    [SerializeField]
    AssetStatus assetStatus;
    [SerializeField]
    MapStatus mapStatus;
    [SerializeField]
    TransportStatus transportStatus;
    [SerializeField]
    AchievementStatus achievementStatus;
    public GameObject[] mapPrefabs;
    public GameObject[] mapMergedModel;

    [SerializeField]
    int m_MaxCarSpawn = 12;

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(this);
            // Loading must come first because SyncData reads the loaded status groups.
            LoadDynamicData();
            SyncData();
        }
        else if (this != s_Instance)
        {
            Destroy(gameObject);
        }
    }

    void LoadDynamicData()
    {
        // The key is written only in Start, so this branch runs on a first launch and stores the
        // serialized defaults as the initial save.
        if (!ObscuredPrefs.HasKey(GlobalConstants.KEY_FIST_LOAD))
        {
            SaveAll();
            return;
        }
        assetStatus = LoadData<AssetStatus>(KeyID.AssetStatus);
        volumeStatus = LoadData<VolumeStatus>(KeyID.VolumeStatus);
        transportStatus = LoadData<TransportStatus>(KeyID.TransportStatus);
        mapStatus = LoadData<MapStatus>(KeyID.MapStatus);
        achievementStatus = LoadData<AchievementStatus>(KeyID.AchievementStatus);
    }

    T LoadData<T>(KeyID key)
    {
        if (ObscuredPrefs.HasKey(key.ToString()))
            return JsonUtility.FromJson<T>(ObscuredPrefs.GetString(key.ToString()));
        // A missing key yields default(T), which replaces the field's inspector value.
        return default(T);
    }

    void SyncData()
    {
        int transportIndex = 0;
        foreach (TransportID transportID in transportStatus.transportBoughtList)
        {
            transportIndex = (int)transportID;
            // IDs above Tank sit one index lower in transportList. For example, the ID two above
            // Tank maps to the index one above Tank's, while Tank and lower IDs use their own
            // value.
            if (transportID > TransportID.Tank)
            {
                transportIndex--;
            }
            transportList[transportIndex].isBought = true;
        }

        foreach (MapID mapID in mapStatus.mapBoughtList)
        {
            mapList[(int)mapID].isBought = true;
        }
        for (int i = 0; i < mapStatus.mapPosBuiltDataList.Length; i++)
        {
            foreach (PositionData positionData in mapStatus.mapPosBuiltDataList[i].posBuiltList)
            {
                // Index i of mapPosBuiltDataList belongs to map i. Each saved position overwrites
                // the slot numbered by its positionID, so unsaved slots keep their catalog values.
                mapList[i].positionDataList[(int)positionData.positionID] = positionData;
            }
        }

        for (int i = 0; i < achievementStatus.achievementDataList.Length; i++)
        {
            // Achievement progress is copied by position, so both arrays must list achievements in
            // the same order.
            achievementList[i].achievementData = achievementStatus.achievementDataList[i];
        }
    }

    void Start()
    {
        if (!ObscuredPrefs.HasKey(GlobalConstants.KEY_FIST_LOAD))
        {
            // Runs only while the first-load key is absent, and writing the key right after keeps
            // this event to a single time.
            GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Event.ToString(), "Play ", "First Blood", 1);
            ObscuredPrefs.SetString(GlobalConstants.KEY_FIST_LOAD, "FirstBlood");
        }
    }

    void SaveData(KeyID key, object data)
    {
        // Each group is stored as one JSON string under its KeyID name, and Save writes the prefs
        // out immediately.
        ObscuredPrefs.SetString(key.ToString(), JsonUtility.ToJson(data));
        ObscuredPrefs.Save();
    }

    public void SaveAchievementData()
    {
        SaveData(KeyID.AchievementStatus, achievementStatus);
    }

    public void SaveCoin(ObscuredInt value)
    {
        assetStatus.coin = value;
        SaveData(KeyID.AssetStatus, assetStatus);
    }

    public void SaveGem(ObscuredInt value)
    {
        assetStatus.gem = value;
        SaveData(KeyID.AssetStatus, assetStatus);
    }

    public void SaveIsTutorialCompleted()
    {
        volumeStatus.isTutorialCompleted = true;
        SaveData(KeyID.VolumeStatus, volumeStatus);
    }

    public void SaveBoughIAP()
    {
        volumeStatus.isIAP = true;
        SaveData(KeyID.VolumeStatus, volumeStatus);
    }

    public void SaveSFX(float value)
    {
        volumeStatus.SFX = value;
        SaveData(KeyID.VolumeStatus, volumeStatus);
    }

    public void SaveMusic(ObscuredFloat value)
    {
        volumeStatus.music = value;
        SaveData(KeyID.VolumeStatus, volumeStatus);
    }

    public void SaveTransportBuy(TransportID transportID)
    {
        transportStatus.transportBoughtList.Add(transportID);
        SaveData(KeyID.TransportStatus, transportStatus);
    }

    public void SaveMapBuy(MapID mapID)
    {
        mapStatus.mapBoughtList.Add(mapID);
        SaveData(KeyID.MapStatus, mapStatus);
    }

    public void SavePosBuit(PositionData positionData, MapID mapID)
    {
        // The catalog slot is updated first, then the saved list is rebuilt from every slot
        // holding a building. Passing a position whose buildingID is NoBuilding therefore drops it
        // from the save.
        mapList[(int)mapID].positionDataList[(int)positionData.positionID] = positionData;
        List<PositionData> posBuiltList = new List<PositionData>();
        foreach (PositionData posData in mapList[(int)mapID].positionDataList)
        {
            if (posData.buildingID != BuildingID.NoBuilding)
                posBuiltList.Add(posData);
        }
        mapStatus.mapPosBuiltDataList[(int)mapID].posBuiltList = posBuiltList;
        SaveData(KeyID.MapStatus, mapStatus);
    }

    public void SaveAll()
    {
        SaveData(KeyID.MapStatus, mapStatus);
        SaveData(KeyID.TransportStatus, transportStatus);
        SaveData(KeyID.VolumeStatus, volumeStatus);
        SaveData(KeyID.AssetStatus, assetStatus);
        SaveData(KeyID.AchievementStatus, achievementStatus);
    }

    public void RemoveBuilding(PositionData positionData, MapID mapID)
    {
        // Removes the first equal entry from the saved list only, leaving the mapList slot as it
        // is.
        mapStatus.mapPosBuiltDataList[(int)mapID].posBuiltList.Remove(positionData);
        SaveData(KeyID.MapStatus, mapStatus);
    }

    /// <summary>
    /// These getters hand out the live arrays and lists, so caller changes alter this manager's
    /// state without saving it.
    /// </summary>
    public Achievement[] GetAchievementList()
    {
        return achievementList;
    }

    public ObscuredInt GetCoin()
    {
        return assetStatus.coin;
    }

    public ObscuredFloat GetSFX()
    {
        return volumeStatus.SFX;
    }

    public ObscuredFloat GetMusic()
    {
        return volumeStatus.music;
    }

    public ObscuredBool GetIsBoughIAP()
    {
        return volumeStatus.isIAP;
    }

    public ObscuredBool GetIsTutorialCompleted()
    {
        return volumeStatus.isTutorialCompleted;
    }

    public TransportData[] GetTransportList()
    {
        return transportList;
    }

    public BuildingData[] GetBuildingList()
    {
        return buildingList;
    }

    public List<PositionData> GetBuildingPosDataList(MapID mapID)
    {
        return mapStatus.mapPosBuiltDataList[(int)mapID].posBuiltList;
    }

    public MapData[] GetMapList()
    {
        return mapList;
    }

    public ObscuredInt GetDailyReward()
    {
        float dailyrewards = 0f;
        for (int mapIndex = 0; mapIndex < mapStatus.mapBoughtList.Count; mapIndex++)
        {
            // Only bought maps count, and lists written by SavePosBuit hold no NoBuilding entries.
            List<PositionData> posBuiltList = mapStatus.mapPosBuiltDataList[(int)mapStatus.mapBoughtList[mapIndex]].posBuiltList;
            for (int posIndex = 0; posIndex < posBuiltList.Count; posIndex++)
            {
                // Building IDs index buildingList offset by one, so ID 1 reads entry 0.
                BuildingData building = buildingList[(int)posBuiltList[posIndex].buildingID - 1];
                dailyrewards += building.price * building.earnRate;
            }
        }
        // For buildings with price 100 and earnRate 0.05 and with price 300 and earnRate 0.1, the
        // sum is 5 + 30 = 35. The cast truncates, so 35.9 would give 35.
        return (int)dailyrewards;
    }

    public int GetMaxSpawn ()
    {
        return m_MaxCarSpawn;
    }
}
