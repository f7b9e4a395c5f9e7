/*
 * Drives the map selection screen. Start loads the map data list, then fills the scroll list by
 * cloning the first entry for every further map. BuyMap and ButtonPlay use each entry's bought
 * flag to choose between loading the game scene, buying with coins, or showing a popup. ButtonPlay
 * keeps the chosen entry in a field, so the confirmation callback passed to PopupManager can buy
 * it later. The chosen map goes into a static field before the scene switch, so it is still there
 * after the load.
 */
using System.Collections;
using System.Collections.Generic;
using ObserverFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseMapManager : MonoBehaviour
{
    public static ChooseMapManager s_Instance;

    [SerializeField]
    int amountMap = GlobalConstants.AMOUNT_MAP;

    public List<ItemMap> itemMapList;

    public Text currentCoin;

    public Sprite spritePlay;
    public static MapID s_MapSelectedID;

    public ScrollRect scrollRect;

    MapData[] m_MapDataList;

    AsyncOperation m_Sync;

    ItemMap itemMap;

    Color m_defaultColor = new Color(255,255,255);

    void Awake () {
        s_Instance = this;
    }

    void Start () {
        LoadData ();
        Init ();
    }

    private void OnEnable() {
        // The scroll rect is re-enabled half a second after each enable and switched off again on
        // disable.
        StartCoroutine(TurnOnScrollRect());
    }

    private void OnDisable() {
        scrollRect.enabled = false;
    }

    IEnumerator TurnOnScrollRect () {
        yield return new WaitForSeconds(0.5f);
        scrollRect.enabled = true;
    }

    void Init () {
        // The first entry is the template and keeps its own data, so cloning starts at 1. With
        // amountMap 5, four clones get map data 1 to 4.
        for (int i = 1; i < amountMap; i++) {
            ItemMap item = Instantiate (itemMapList[0], itemMapList[0].transform);
            SetItemMap (item, i);
            
        }
        itemMapList[0].imageLock.sprite = spritePlay;
        
    }

    void LoadData () {
        // Must run before Init, because SetItemMap and CheckMapBought index this array.
        m_MapDataList = GameDataManager.s_Instance.GetMapList ();
    }

    public void BuyMap (ItemMap itemMap) {
        int currentC = Game_Manager.sInstance.currentCoin;
        // Three outcomes follow. An owned map is opened. A map the player can afford is bought, as
        // long as the tutorial is finished. Otherwise a not-enough-coin popup appears.
        if (CheckMapBought (itemMap.mapData.mapID)) {
            GoogleAnalyticsV4.instance.LogEvent (LogCategoly.Event.ToString (), "Edit Map ", itemMap.mapData.name, 1);
            this.PostEvent ( EventID.GameStatus, GameStatus.ViewMap);
            StartCoroutine (LoadScene (itemMap.mapData.mapID));

        } else if (currentC >= itemMap.mapData.price) {
            if (!GameDataManager.s_Instance.GetIsTutorialCompleted ()) {
                PopupManager.s_Instance.ShowPopup (GlobalConstants.NEED_COMPLETE_TUTORIAL, PopupCategory.Non);
                return;
            }

            itemMap.imageThumbnail.color = m_defaultColor;
            // For example, 500 coins and a price of 300 leave 200, which is saved through
            // ChangeCoinValue.
            currentC -= itemMap.mapData.price;
            GameDataManager.s_Instance.SaveMapBuy (itemMap.mapData.mapID);
            Game_Manager.sInstance.ChangeCoinValue (currentC);
            itemMap.mapData.isBought = true;
            itemMap.imageLock.sprite = spritePlay;
            itemMap.textInButton.text = GlobalConstants.VIEW_MAP;
            itemMap.imageButton.color = UI_UIManager.s_Instance.boughtButton;
            // Reloads the list so that CheckMapBought sees the saved purchase.
            LoadData();

        } else {
            PopupManager.s_Instance.ShowPopup (GlobalConstants.NOT_ENOUGH_COIN, PopupCategory.NotEnoughCoin);
        }
    }

    public void ButtonPlay (ItemMap _itemMap) {
        // Kept for BuyAction, because ShowRequest accepts only a parameterless callback.
        itemMap = _itemMap;
        if (CheckMapBought (_itemMap.mapData.mapID)) {
            GoogleAnalyticsV4.instance.LogEvent (LogCategoly.Event.ToString (), "Select Map", "Play", 1);
            GoogleAnalyticsV4.instance.LogEvent (LogCategoly.GamePlay.ToString (), "Play", _itemMap.mapData.mapID.ToString (), 1);

            StartCoroutine (LoadScene (_itemMap.mapData.mapID));
        } else {
            if (!GameDataManager.s_Instance.GetIsTutorialCompleted ()) {
                PopupManager.s_Instance.ShowPopup (GlobalConstants.NEED_COMPLETE_TUTORIAL, PopupCategory.Non);
                return;
            }
            PopupManager.s_Instance.ShowRequest (BuyAction);
        }
    }

    void BuyAction () {
        BuyMap (itemMap);
    }

    IEnumerator LoadScene (MapID mapID) {
        s_MapSelectedID = mapID;
        // Posts Deactive before the load, which makes MapManager stop its spawn coroutines.
        this.PostEvent ( EventID.Deactive);
        m_Sync = SceneManager.LoadSceneAsync (Scene_Manager.SceneGame1, LoadSceneMode.Single);
        Manager_Sound.s_Instance.Game_Play_Music ();
        yield return m_Sync;
    }

    void SetItemMap (ItemMap itemMap, int index) {

        itemMap.mapData = m_MapDataList[index];
        itemMap.imageThumbnail.sprite = itemMap.mapData.icon;
        // The map ID is the entry's list index, so map data order defines the IDs. CheckMapBought
        // depends on this when it indexes by ID.
        itemMap.mapData.mapID = (MapID) System.Enum.ToObject (typeof (MapID), index);
        // Clones are created under the template, then moved beside it in the scroll content.
        itemMap.transform.SetParent(itemMapList[0].transform.parent);
        
        if (CheckMapBought (itemMap.mapData.mapID)) {

            itemMap.imageThumbnail.color = m_defaultColor;
            itemMap.imageLock.sprite = spritePlay;

        } else {
            itemMap.imageThumbnail.color = Color.grey;
            itemMap.textInButton.text = itemMap.mapData.price + "";
            itemMap.imageButton.color = UI_UIManager.s_Instance.priceButton;

        }
    }

    bool CheckMapBought (MapID mapID) {
        return m_MapDataList[(int) mapID].isBought;
    }

}
