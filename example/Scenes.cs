// The host's scenes: builds Scene0-TopMenu and Scene1-GamePlay in code, as Unity's loader builds them
// from the scene files: the objects, components, references and inspector values the game needs, with
// blank placeholders for art, sound and animation clips (a clip is only the events it sends).
using System;
using System.IO;
using IAPGame;
using Plugin;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Passed to AddClipEvent as the event time, so DisablePanel reaches a closing panel 0.3 s into
    /// its Close state, and a test must wait at least that long before the panel counts as closed.
    /// </summary>
    const float CloseClip = 0.3f;   // a panel's Close clip, which ends by sending DisablePanel
    /// <summary>
    /// Lanes sit at 75 units out on the x or z axis. That is still on the ground, whose 400-unit
    /// box spans -200 to 200.
    /// </summary>
    const float LaneStart = 75f;    // lanes begin off screen
    /// <summary>
    /// Lot i takes its x from LotRows[i % 4] and its z from LotRows[i / 4]. Any count above 16
    /// would read LotRows[4] and throw.
    /// </summary>
    const int Lots = 16;            // building lots of a map (the catalog's positionDataList)
    /// <summary>
    /// The same four values serve as x (plus 2) and as z. For lot 5: x = -19 + 2 = -17 and z =
    /// LotRows[1] = -19.
    /// </summary>
    static readonly float[] LotRows = { -33, -19, 19, 33 };   // beside the roads and the canal

    /// <summary>
    /// Player calls this right after Host.Reset and before loading the menu, so both builders and
    /// the layer names are in place when LoadScene runs.
    /// </summary>
    public static void Register()
    {
        // The array is indexed by each CurrentLayer value and sized to Unity's 32 layers. Indexes
        // with no enum member stay null, and an enum value of 32 or more would throw.
        string[] layers = new string[32];
        foreach (CurrentLayer layer in Enum.GetValues(typeof(CurrentLayer)))
            layers[(int)layer] = layer.ToString();
        Host.RegisterLayers(layers);
        // Loading a registered name runs its builder. BuildMenu makes the top menu and
        // BuildGamePlay makes the game scene.
        Host.RegisterScene(Scene_Manager.SceneMenu, BuildMenu);
        Host.RegisterScene(Scene_Manager.SceneGame1, BuildGamePlay);
    }

    // ---------------------------------------------------------------- top menu

    static void BuildMenu()
    {
        // Only the menu builds the managers. BuildGamePlay creates none, so the game scene depends
        // on the copies kept from the first menu load.
        BuildManagers();
        // The Manager_Camera on this camera takes the CameraZoom and CameraZoomOut listeners added
        // by the play and back buttons further down.
        Camera camera = MainCamera();
        // Clickspawn gets the brick from Brick(), which stays out of the live hierarchy under an
        // inactive holder.
        Go("ClickSpawner").AddComponent<Clickspawn>().Brick = Brick();
        // Its Text_Coins is set a few lines below, once the canvas exists.
        Game_Manager game = Go("Game_Manager").AddComponent<Game_Manager>();
        GameObject menuTraffic = Go("MenuTraffic");
        // Cars_Pool_Menu and the two AmbientCar children share the MenuTraffic object.
        menuTraffic.AddComponent<Cars_Pool_Menu>();
        for (int i = 0; i < 2; i++)
            AmbientCar(menuTraffic.transform, i);

        // Canvas() also creates this scene's EventSystem.
        Transform canvas = Canvas();
        UI_UIManager ui = canvas.gameObject.AddComponent<UI_UIManager>();
        ui.priceButton = new Color(1f, 0.8f, 0f);
        ui.boughtButton = new Color(0f, 0.8f, 0.3f);
        // The coin label hangs straight off the canvas, outside every panel, so it shows whichever
        // panel is open.
        game.Text_Coins = Label("Coins", canvas);
        FacebookManager facebook = ShareUI(canvas);
        PopupUI(canvas);
        // A non-null ui gives the achievement panel a back button, and the panel comes out through
        // the out parameter for ButtonAchievement below.
        AchievementManager achievements = AchievementsUI(canvas, ui, out UI_PanelCommon achievementPanel);

        // This is the only Panel<> built active (the last argument), so the menu is what shows at
        // start. Every other panel waits to be opened.
        UI_MenuControl menu = Panel<UI_MenuControl>("UI_Menu", canvas, true);
        ui.ui_Menu = menu;
        // UiGo adds a RectTransform, which the anchoredPosition on the next line needs.
        GameObject title = UiGo("Title", menu.transform);
        title.AddComponent<UI_TittleGame>();
        title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -600);
        title.AddComponent<UI_Effect_Up>();
        Label("TitleText", title.transform, "Traffic");
        GameObject loading = Go("Loading", menu.transform);
        // The spinner gets the Loading object, its own parent, as sPanelFill, with a speed of 180.
        Progress spinner = Go("Spinner", loading.transform).AddComponent<Progress>();
        spinner.sPanelFill = loading;
        spinner.sSpeed = 180;

        UI_ChooseMap chooseMap = Panel<UI_ChooseMap>("UI_ChooseMap", canvas);
        chooseMap.gameObject.AddComponent<UI_Effect_Hide>().HideObj = title;
        ChooseMapUI(chooseMap, ui, camera);
        chooseMap.transform.Find("ButtonBack").GetComponent<Button>().onClick.AddPersistentListener(title, "SetActive", true);
        UI_Setting_Gameplay setting = SettingUI(canvas);
        // The menu's settings panel gets only a back button. BuildGamePlay gives its copy Resume,
        // Menu and Again instead.
        Btn("ButtonBack", setting.transform, ui, "ClosePanel", setting);
        UI_Information information = InformationUI(canvas, ui);
        ui.ui_ShopCar = CarShopUI(canvas, ui);
        ui.ui_IAPShop = StoreUI(canvas, ui);
        ui.ui_DailyReward = DailyRewardUI(canvas, ui);

        // Play has two listeners, OpenPanel on the choose-map panel and CameraZoom; the map
        // panel's back button pairs ClosePanel with CameraZoomOut.
        Btn("ButtonPlay", menu.transform, ui, "OpenPanel", chooseMap)
            .onClick.AddPersistentListener(camera.GetComponent<Manager_Camera>(), "CameraZoom");
        Btn("ButtonAchievement", menu.transform, ui, "OpenPanel", achievementPanel);
        Btn("ButtonSetting", menu.transform, ui, "OpenPanel", setting);
        Btn("ButtonInformation", menu.transform, ui, "OpenPanel", information);
        Btn("ButtonCarShop", menu.transform, ui, "OpenPanel", ui.ui_ShopCar);
        // ButtonShare in the menu goes through ui, while ButtonShareLink calls the FacebookManager
        // made by ShareUI directly.
        Btn("ButtonShare", menu.transform, ui, "ButtonShare");
        Btn("ButtonShareLink", menu.transform, facebook, "ShareLinkFacebook");
        Btn("ButtonLeaderboard", menu.transform, game, "ShowLeaderboard");
        Btn("ButtonVideo", menu.transform, ui, "ButtonShowVideo");
        // The store is a 3D button: its Pressed clip ends by sending ActionInvoke.
        Button store = Btn("ButtonStore", menu.transform, null, null);
        // The store button, made with no method, has a single listener, Action on its UI_Button3D.
        // ButtonShopIAP hangs off button3D.action, so a click reaches the store only by way of
        // UI_Button3D.
        UI_Button3D button3D = store.gameObject.AddComponent<UI_Button3D>();
        store.onClick.AddPersistentListener(button3D, "Action");
        button3D.action.AddPersistentListener(ui, "ButtonShopIAP");
        // The Pressed clip's event fires at 0.2 s, so the store opens only if a frame past that
        // time runs after the click.
        store.gameObject.AddComponent<Animator>().AddClipEvent("Pressed", null, 0.2f, "ActionInvoke");
        // The badge is built inactive under the menu. Its BadgeCount TextMesh is what the screen
        // command prints once the badge is shown.
        achievements.notifyAchievement = Go("Badge", menu.transform, false);
        achievements.textNoty = Go("BadgeCount", achievements.notifyAchievement.transform).AddComponent<TextMesh>();
    }

    static void ChooseMapUI(UI_ChooseMap panel, UI_UIManager ui, Camera camera)
    {
        // ChooseMapManager sits on the panel object itself and reads the MapCoins label and the
        // scroll rect set below.
        ChooseMapManager chooser = panel.gameObject.AddComponent<ChooseMapManager>();
        chooser.currentCoin = Label("MapCoins", panel.transform);
        chooser.spritePlay = Placeholder<Sprite>("PlaySprite");
        GameObject view = Go("MapList", panel.transform);
        chooser.scrollRect = view.AddComponent<ScrollRect>();
        UI_ScrollScreen scroll = view.AddComponent<UI_ScrollScreen>();
        // The arrow buttons scroll the list and double as the scroller's navigation objects.
        scroll.sImgNavigaLeft = Btn("ArrowLeft", panel.transform, scroll, "Scrollrect_to_left").gameObject;
        scroll.sImgNavigaRight = Btn("ArrowRight", panel.transform, scroll, "Scrollrect_to_right").gameObject;

        // There is one ItemMap, for map 0, and it is the only entry added to itemMapList.
        ItemMap item = Go("ItemMap", view.transform).AddComponent<ItemMap>();
        // Both the ID and the name come from map value 0.
        item.mapData = new MapData { mapID = 0, name = ((MapID)0).ToString() };
        item.imageThumbnail = Go("Thumbnail", item.transform).AddComponent<Image>();
        item.imageLock = Go("Lock", item.transform).AddComponent<Image>();
        Button buy = Btn("ButtonBuy", item.transform, item, "ButtonUnlockMap");
        item.imageButton = buy.gameObject.AddComponent<Image>();
        // The buy button's caption starts as GlobalConstants.VIEW_MAP.
        item.textInButton = Label("ButtonText", buy.transform, GlobalConstants.VIEW_MAP);
        Btn("ButtonPlay", item.transform, item, "ButtonPlay");
        chooser.itemMapList.Add(item);

        // The back button closes the panel and zooms the camera out, undoing the two listeners
        // that ButtonPlay added.
        Btn("ButtonBack", panel.transform, ui, "ClosePanel", panel)
            .onClick.AddPersistentListener(camera.GetComponent<Manager_Camera>(), "CameraZoomOut");
    }

    static AchievementManager AchievementsUI(Transform canvas, UI_UIManager ui, out UI_PanelCommon panel)
    {
        // The manager object is active under the canvas even when its panel is closed.
        AchievementManager manager = Go("AchievementManager", canvas).AddComponent<AchievementManager>();
        // There are four rank sprites, indexed 0 to 3.
        manager.levelAchievement = new[] { Placeholder<Sprite>("Rank0"), Placeholder<Sprite>("Rank1"),
            Placeholder<Sprite>("Rank2"), Placeholder<Sprite>("Rank3") };
        panel = Panel<UI_Achievement>("UI_Achievement", canvas);
        // BuildGamePlay passes null here, so the game scene's achievement panel has no back
        // button.
        if (ui != null)
            Btn("ButtonBack", panel.transform, ui, "ClosePanel", panel);
        Button checkbox = Btn("Checkbox", panel.transform, manager, "HideAchievementComplete");
        // The checkmark starts hidden, and the checkbox button calls HideAchievementComplete on
        // the manager.
        manager.checkboxBtn = Go("Checked", checkbox.transform, false);

        // The row is built inactive under List and handed to the manager as itemAchievement.
        SlideAchievementComplete row = Go("Achievement", Go("List", panel.transform).transform, false)
            .AddComponent<SlideAchievementComplete>();
        row.achivementName = Label("Name", row.transform);
        row.textPercentComplete = Label("Progress", row.transform);
        row.sliderAchievement = Go("ProgressBar", row.transform).AddComponent<Slider>();
        row.recieveBtn = Btn("ButtonReceive", row.transform, row, "ReciveAchievement");
        row.colorIcon = Go("IconColor", row.transform).AddComponent<Image>();
        row.icon = Go("Icon", row.transform).AddComponent<Image>();
        row.imageRecive = Go("Rank", row.transform).AddComponent<Image>();
        // The Claimable marker starts hidden.
        row.animRecieve = Go("Claimable", row.transform, false);
        row.colorDefault = Color.grey;
        row.colorReciveRank0 = Color.yellow;
        row.colorWhite = Color.white;
        manager.itemAchievement = row;

        // The notifier sits directly on the canvas, so both scenes have one.
        NotifyAchievement notify = Go("Notify", canvas).AddComponent<NotifyAchievement>();
        notify.panelNotify = Go("NotifyPanel", notify.transform, false);
        notify.recieveCoinText = Label("NotifyCoins", notify.panelNotify.transform);
        // The notice's clip ends by switching it off.
        notify.panelNotify.AddComponent<DeactiveObject>();
        // With no state named, the Deactive event comes 1.5 s into the clip and DeactiveObject
        // switches the notice off.
        notify.panelNotify.AddComponent<Animator>().AddClipEvent(null, null, 1.5f, "Deactive");
        return manager;
    }

    static UI_Information InformationUI(Transform canvas, UI_UIManager ui)
    {
        // The panel starts inactive like every Panel<> built with the default flag.
        UI_Information panel = Panel<UI_Information>("UI_Information", canvas);
        Btn("ButtonWebsite", panel.transform, panel, "OpenMyWebsite");
        Btn("ButtonBack", panel.transform, ui, "ClosePanel", panel);
        GameObject credits = UiGo("Credits", panel.transform);
        UI_Infor scroller = credits.AddComponent<UI_Infor>();
        scroller.rectTransform = credits.GetComponent<RectTransform>();
        // The credits scroller starts and resets at -400 on its own RectTransform.
        scroller.startPos = -400;
        scroller.resetPos = -400;
        Label("CreditsText", credits.transform, "Made with care");
        return panel;
    }

    static UI_PanelCommon CarShopUI(Transform canvas, UI_UIManager ui)
    {
        UI_ShopCar panel = Panel<UI_ShopCar>("UI_ShopCar", canvas);
        Btn("ButtonBack", panel.transform, ui, "ClosePanel", panel);
        CarShop shop = panel.gameObject.AddComponent<CarShop>();
        // The shop stage is a root at x = 1000, far beyond the 400-wide ground around the origin,
        // so the shop's cars stay out of the main camera's scene.
        GameObject stage = Go("ShopStage", null);
        stage.transform.position = new Vector3(1000, 0, 0);
        shop.cameraShop = Go("ShopCamera", stage.transform).AddComponent<Camera>();
        shop.cameraShop.orthographic = true;
        shop.cameraShop.orthographicSize = 12;   // the three cars, 15 apart, fit side by side
        // The shop camera starts disabled. Its local offset (15, 10, -30) puts it at (1015, 10,
        // -30) in the world.
        shop.cameraShop.enabled = false;
        shop.cameraShop.transform.localPosition = new Vector3(15, 10, -30);
        shop.cameraShop.transform.rotation = Quaternion.Euler(15, 0, 0);
        // The mask holds only the UI layer bit.
        shop.layerMask = 1 << (int)CurrentLayer.UI;
        // By Vehicle's rule (id > 21 is a boat), the third shown vehicle, 23, is built as a boat.
        TransportID[] shown = { (TransportID)0, (TransportID)1, (TransportID)23 };
        // Vehicle builds each one inactive at the stage origin. Nothing here spreads them apart.
        shop.listCar = Array.ConvertAll(shown, id => Vehicle(id, stage.transform).gameObject);
        return panel;
    }

    static UI_PanelCommon StoreUI(Transform canvas, UI_UIManager ui)
    {
        UI_IAPShop panel = Panel<UI_IAPShop>("UI_IAPShop", canvas);
        UIShopIAP shop = panel.gameObject.AddComponent<UIShopIAP>();
        shop.TxtCoin = Label("StoreCoins", panel.transform);
        // The buttons pass 0 to 3 to BuyPackage, the same four indexes as IAPController's
        // productIDs and coinPacks.
        for (int i = 0; i < 4; i++)
            Btn("ButtonPack" + (i + 1), panel.transform, shop, "BuyPackage", i);
        // The video button is kept on the shop as btnVideoView, and its click goes to the UI
        // manager.
        shop.btnVideoView = Btn("ButtonVideo", panel.transform, ui, "ButtonShowVideo").gameObject;
        // The method name is used exactly as it stands.
        Btn("ButtonBack", panel.transform, ui, "ButotnBackIAP");
        Go("CoinIcon", panel.transform).AddComponent<UI_RotationObject>();
        return panel;
    }

    static UI_PanelCommon DailyRewardUI(Transform canvas, UI_UIManager ui)
    {
        DailyRewardManager panel = Panel<DailyRewardManager>("UI_DailyReward", canvas);
        panel.textDailyReward = Label("RewardCoins", panel.transform);
        // The claim button gets UpdateDailyReward and then, added second, ClosePanel on the same
        // panel.
        Btn("ButtonClaim", panel.transform, panel, "UpdateDailyReward")
            .onClick.AddPersistentListener(ui, "ClosePanel", panel);
        return panel;
    }

    static void AmbientCar(Transform parent, int index)
    {
        // Each car builds its own pair of start markers, named by car index then marker index, so
        // car 1's second marker is AmbientStart11.
        GameObject car = Go("AmbientCar" + index, parent);
        // The rigidbody has gravity turned off.
        car.AddComponent<Rigidbody>().useGravity = false;
        Car_Auto auto = car.AddComponent<Car_Auto>();
        auto.sListPosition = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            auto.sListPosition[i] = Go("AmbientStart" + index + i, parent);
            // Both cars' markers end up at (40, 0, 50) and (46, 0, 50).
            auto.sListPosition[i].transform.position = new Vector3(40 + 6 * i, 0, 50);
        }
        // Car 0 starts at (40, 0, 50) and car 1 at (46, 0, 10).
        car.transform.position = new Vector3(40 + 6 * index, 0, 50 - 40 * index);
    }

    static GameObject Brick()
    {
        // A prefab asset: active, but kept out of the scene under an inactive holder.
        GameObject brick = Go("Brick", Go("Prefabs", null, false).transform);
        // Because the holder is inactive, Player's ActiveObjects never reaches the brick, and it
        // does not appear in the screen output.
        brick.AddComponent<Rigidbody2D>();
        return brick;
    }

    // ---------------------------------------------------------------- persistent managers

    // Managers of the first scene keep themselves across loads (DontDestroyOnLoad); the copies that a
    // reload of the menu builds destroy themselves in Awake.
    static void BuildManagers()
    {
        // Global_Layers and Global_Settings share one object.
        GameObject global = Go("Global_Settings");
        global.AddComponent<Global_Layers>();
        global.AddComponent<Global_Settings>();

        GameDataManager data = Go("GameDataManager").AddComponent<GameDataManager>();
        // The catalog is read from the program's base directory. File.ReadAllText throws if
        // catalog.json is missing, which stops the scene build.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")), data);
        Transform prefabs = Go("Maps", data.transform, false).transform;
        // The loop casts 0 to count-1 to MapID, which assumes the enum values run contiguously
        // from 0.
        int maps = Enum.GetValues(typeof(MapID)).Length;
        data.mapPrefabs = new GameObject[maps];
        data.mapMergedModel = new GameObject[maps];
        for (int i = 0; i < maps; i++)
        {
            // Each map is built inside the inactive Maps holder, so none is live until the game
            // copies or activates it.
            data.mapPrefabs[i] = Map((MapID)i, prefabs);
            // The merged models are empty inactive objects, one per map index.
            data.mapMergedModel[i] = Go("MapModel" + i, data.transform, false);
        }

        Manager_Sound sound = Go("Manager_Sound").AddComponent<Manager_Sound>();
        sound.GlobalMixer = Placeholder<AudioMixer>("GlobalMixer");
        // Each list holds two clips named with 0 and 1, such as Crash0 and Crash1.
        sound.CarCrashEffect = Clips("Crash", 2);
        sound.CarEngine = Clips("Engine", 2);
        sound.CoinEffects = Clips("Coin", 2);
        sound.carStopEffects = Clips("Brake", 2);
        // The three music sources loop, and the screen command lists looping sources as music and
        // the rest as sound.
        sound.topMenuBGM = Sound("MenuMusic", sound.transform, true);
        sound.gamePlayBGM = Sound("GameplayMusic", sound.transform, true);
        sound.gameOverBGM = Sound("GameOverMusic", sound.transform, true);
        sound.CoinEffect = Sound("CoinEffect", sound.transform);
        sound.ButtonEffect = Sound("ButtonEffect", sound.transform);
        sound.BuyEffect = Sound("BuyEffect", sound.transform);
        sound.CoinBagEffect = Sound("CoinBagEffect", sound.transform);
        sound.CameraShoot = Sound("CameraShoot", sound.transform);

        Manager_Pool pool = Go("Manager_Pool").AddComponent<Manager_Pool>();
        Transform templates = Go("Vehicles", pool.transform, false).transform;
        // There is one inactive template per TransportID, in enum order, so carList[i] belongs to
        // value i.
        pool.carList = Array.ConvertAll((TransportID[])Enum.GetValues(typeof(TransportID)), id => Vehicle(id, templates));
        // The tank is built separately by Tank rather than taken from carList.
        pool.tank = Tank(pool.transform);
        pool.parentOfPieces = Go("Pieces", pool.transform).transform;
        pool.parentOfItem = Go("Items", pool.transform).transform;
        pool.firstPiece = Piece(pool.transform);
        // The explosion object is inactive and carries ParticleSystem, Item_Auto and Pieces
        // together.
        pool.particle = Go("Explosion", pool.transform, false);
        pool.particle.AddComponent<ParticleSystem>();
        pool.particle.AddComponent<Item_Auto>();
        pool.particle.AddComponent<Pieces>();
        pool.wheel = Go("Wheel", pool.transform, false);
        // The wheel's Item_Auto gets the rigidbody added on the same object.
        pool.wheel.AddComponent<Item_Auto>().myRigid = pool.wheel.AddComponent<Rigidbody>();

        BuildMapManager builder = Go("BuildMapManager").AddComponent<BuildMapManager>();
        builder.signSell = Go("SignSell", Go("Prefabs", builder.transform, false).transform);   // a prefab: active
        // There are GlobalConstants.AMOUNT_BUILDING buildings. Entry i is named after BuildingID(i
        // + 1), so index 0 takes BuildingID value 1.
        builder.buildingList = new BuildingObject[GlobalConstants.AMOUNT_BUILDING];
        for (int i = 0; i < builder.buildingList.Length; i++)
        {
            GameObject building = Go(((BuildingID)(i + 1)).ToString(), builder.transform, false);
            building.layer = (int)CurrentLayer.Building;
            // The 6-unit cube is centred 3 up, so it sits on y = 0, the top of the ground box.
            Box(building, new Vector3(0, 3, 0), new Vector3(6, 6, 6));
            builder.buildingList[i] = building.AddComponent<BuildingObject>();
        }

        Go("UnityAdsControl").AddComponent<UnityAdsControl>();
        GameObject services = Go("GameServiceController");
        GooglePlayServices playServices = services.AddComponent<GooglePlayServices>();
        // The leaderboard ID is "best_score".
        playServices.leaderboardID = "best_score";
        GameServiceController controller = services.AddComponent<GameServiceController>();
        controller.googlePlayService = playServices;
        controller.gameCenter = services.AddComponent<GameCenter>();
        IAPController iap = Go("IAPController").AddComponent<IAPController>();
        // The product IDs and coin counts pair up by index: entry 1 is coins_300 with 300 coins.
        iap.productIDs = new[] { "coins_100", "coins_300", "coins_700", "coins_1500" };
        iap.coinPacks = new[] { 100, 300, 700, 1500 };
        Go("GetDailyReward").AddComponent<GetDailyReward>();
    }

    // A map: ground, lanes through the centre, the centre zone (coin pool), building lots.
    static GameObject Map(MapID id, Transform parent)
    {
        // The map root is active, but it lives under the inactive Maps holder.
        GameObject root = Go(id.ToString(), parent);
        MapManager map = root.AddComponent<MapManager>();
        map.mapID = id;
        map.selectBuildingPosition = Placeholder<Material>("LotSelected");
        // This mask keeps only the Building layer.
        map.layerMaskBuilding = 1 << (int)CurrentLayer.Building;
        // The first size, 28, is the same value MainCamera sets.
        map.cameraSizes = new[] { 28f, 16f, 44f };
        map.spawnLevelList = new[] { 2, 4, 5 };
        JsonUtility.FromJsonOverwrite("{\"maximumCarStartSpeed\": 30}", map);   // the start speed (20) rises to this

        GameObject ground = Go("Ground", root.transform);
        ground.layer = (int)CurrentLayer.Ground;
        // The 400 × 1 × 400 box is centred at y = -0.5, so its top face is at y = 0, where
        // vehicles, lots and buildings stand.
        Box(ground, new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));

        // Road lanes cross at the centre; the boats' canal runs beside the east-west road.
        map.spawnPosList = new[] {
            Lane("LaneEast", root.transform, new Vector3(-LaneStart, 0, -3), -90, SpawnPositionID.SpawnCar),
            Lane("LaneNorth", root.transform, new Vector3(3, 0, -LaneStart), 180, SpawnPositionID.SpawnCar),
            Lane("LaneWest", root.transform, new Vector3(LaneStart, 0, 3), 90, SpawnPositionID.SpawnCar),
            Lane("LaneSouth", root.transform, new Vector3(-3, 0, LaneStart), 0, SpawnPositionID.SpawnCar),
            Lane("Canal", root.transform, new Vector3(-LaneStart, 0, 9), -90, SpawnPositionID.SpawnBoat) };
        // The tank lane starts at the same point and heading as LaneEast.
        map.spawnTank = new[] { Lane("TankLane", root.transform, new Vector3(-LaneStart, 0, -3), -90, SpawnPositionID.SpawnCar) };

        GameObject centre = Go("Centre", root.transform);
        centre.layer = (int)CurrentLayer.CoinPool;
        // The centre zone is a trigger, 24 wide and 4 tall, on the CoinPool layer.
        Box(centre, new Vector3(0, 2, 0), new Vector3(24, 4, 24), true);
        Coins_Pool_Manager coins = centre.AddComponent<Coins_Pool_Manager>();
        // The pool starts with a single active coin.
        coins.CoinList.Add(Coin(centre.transform));

        map.parent = Go("Buildings", root.transform).transform;
        // Signs is built inactive.
        map.parentOfSells = Go("Signs", root.transform, false);
        map.buildingPositionList = new BuildingPosition[Lots];
        for (int i = 0; i < Lots; i++)
        {
            GameObject lot = Go("Lot" + i, root.transform);
            lot.layer = (int)CurrentLayer.PositionToBuild;
            // Lot 0 lands at (-31, 0, -33) and lot 15 at (35, 0, 33), so four rows of four lots
            // flank the roads.
            lot.transform.position = new Vector3(LotRows[i % 4] + 2, 0, LotRows[i / 4]);
            // Each lot is a flat 8 × 8 pad, 0.2 thick, on the PositionToBuild layer.
            Box(lot, new Vector3(0, 0.1f, 0), new Vector3(8, 0.2f, 8));
            map.buildingPositionList[i] = lot.AddComponent<BuildingPosition>();
        }
        return root;
    }

    static SpawnPosition Lane(string name, Transform parent, Vector3 position, float yaw, SpawnPositionID kind)
    {
        SpawnPosition lane = Go(name, parent).AddComponent<SpawnPosition>();
        lane.transform.position = position;
        // LaneEast at x = -75 has yaw -90, so its forward is -x and -forward is +x, toward the
        // centre. LaneNorth at z = -75 has yaw 180 and drives toward +z.
        lane.transform.rotation = Quaternion.Euler(0, yaw, 0);   // vehicles drive along -forward
        lane.spawnPositionID = kind;
        return lane;
    }

    static GameObject Coin(Transform parent)
    {
        GameObject coin = Go("Coin", parent);
        coin.layer = (int)CurrentLayer.Coin;
        coin.AddComponent<Rigidbody>();
        // The coin has two boxes: a small solid one and a larger 2.5-wide trigger above it.
        Box(coin, new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1, 1.2f));
        Box(coin, new Vector3(0, 1, 0), new Vector3(2.5f, 2, 2.5f), true);
        Coins_Auto auto = coin.AddComponent<Coins_Auto>();
        // The coin's sound child is a one-shot source.
        auto.effect = Sound("CoinSound", coin.transform);
        auto.particle = coin.AddComponent<ParticleSystem>();
        return coin;
    }

    static CarMovementController Vehicle(TransportID id, Transform parent)
    {
        // Values above 21 count as boats. For example, 23 gets the 3 × 7 hull and 22 and below get
        // the 2.2 × 4.5 car box.
        bool boat = (int)id > 21;
        // Every vehicle is built inactive, whether it is a pool template or a shop car.
        GameObject car = Go(id.ToString(), parent, false);
        car.layer = (int)CurrentLayer.Cars;
        car.AddComponent<Rigidbody>();
        Box(car, new Vector3(0, 0.8f, 0), boat ? new Vector3(3, 1.6f, 7) : new Vector3(2.2f, 1.6f, 4.5f));
        // The move clip, played from full speed, may drop a coin on the way (CarMovementController.CoinDrop).
        car.AddComponent<Animator>().AddClipEvent(CarMovementController.STATE_MOVE, null, 0.5f, "CoinDrop");
        MeshRenderer body = car.AddComponent<MeshRenderer>();
        // The renderer has two placeholder materials, Paint and Glass.
        body.sharedMaterials = new[] { Placeholder<Material>("Paint"), Placeholder<Material>("Glass") };
        CarMovementController movement = car.AddComponent<CarMovementController>();
        movement.transportData = new TransportData { transportID = id };
        // The ID is set both inside transportData and on the controller itself.
        movement.transportID = id;
        // Ground is the only layer in this mask.
        movement.layerMask = 1 << (int)CurrentLayer.Ground;
        movement.carRender = body;
        // There are three body paints, red, blue and white, each a new material.
        movement.materialColor = new[] { Paint(Color.red), Paint(Color.blue), Paint(Color.white) };
        movement.Smoke = Go("Smoke", car.transform, false);
        // CarSound makes the child named Sound that Tank looks up.
        CarSound(car.transform);
        return movement;
    }

    static GameObject Tank(Transform parent)
    {
        CarMovementController tank = Vehicle(TransportID.Tank, parent);
        // The tank's layer replaces the Cars layer that Vehicle set.
        tank.gameObject.layer = (int)CurrentLayer.Tank;
        tank.gameObject.AddComponent<TankController>();
        // Find depends on CarSound's child being named Sound. Renaming it would make this line
        // throw.
        Cars_Sound sound = tank.transform.Find("Sound").GetComponent<Cars_Sound>();
        // The tank tracks loop on the same Sound object as the engine.
        sound.tankSound = Sound("TankTracks", sound.transform, true);
        return tank.gameObject;
    }

    static Cars_Sound CarSound(Transform car)
    {
        Cars_Sound sound = Go("Sound", car).AddComponent<Cars_Sound>();
        sound.Engine = Sound("Engine", sound.transform, true);
        sound.Effect = Sound("Effect", sound.transform);
        return sound;
    }

    static GameObject Piece(Transform parent)
    {
        // The first piece is built inactive under the pool.
        GameObject piece = Go("Piece", parent, false);
        Piece_Auto auto = piece.AddComponent<Piece_Auto>();
        auto.mesh = piece.AddComponent<MeshRenderer>();
        auto.rigid = piece.AddComponent<Rigidbody>();
        auto.particle = piece.AddComponent<ParticleSystem>();
        return piece;
    }

    // ---------------------------------------------------------------- gameplay

    static void BuildGamePlay()
    {
        // The game scene makes its own main camera. The menu's camera is not one of the managers
        // kept across loads.
        Camera camera = MainCamera();
        Game_Manager game = Go("Game_Manager").AddComponent<Game_Manager>();
        // There are two selected-car paints, both green.
        game.SelectedCarColor = new[] { Paint(Color.green), Paint(Color.green) };
        Game_Control control = Go("Game_Control").AddComponent<Game_Control>();
        control.layerMark = 1 << (int)CurrentLayer.Ground;
        // CameraTarget later becomes review.posMoveToTemp.
        GameObject target = Go("CameraTarget");
        // The select marker is an inactive root, later review.changeColorGround.
        GameObject marker = Go("SelectMarker", null, false);

        Transform canvas = Canvas();
        UI_Manager_GamePlay ui = canvas.gameObject.AddComponent<UI_Manager_GamePlay>();
        ShareUI(canvas);
        PopupUI(canvas);
        // The null ui means no back button, and the panel that comes out is not used.
        AchievementsUI(canvas, null, out UI_PanelCommon unused);
        ui.fadeIn = Go("FadeIn", canvas, false);
        ui.fadeIn.AddComponent<DeactiveObject>();
        // FadeIn sends Deactive at 1 s and then switches itself off.
        ui.fadeIn.AddComponent<Animator>().AddClipEvent(null, null, 1f, "Deactive");

        ui.scorePanel = Go("ScorePanel", canvas, false);
        game.Text_Score = Label("Score", ui.scorePanel.transform, "0");
        ui.ui_ItemCoin = Go("ItemCoin", canvas, false);
        ui.ui_ItemCoin.AddComponent<UI_ImageCoin>();
        game.Text_Coins = Label("Coins", ui.ui_ItemCoin.transform);
        // Only the score panel is hidden when the game ends.
        game.HideObjectWhenOver = new[] { ui.scorePanel };

        // The pause button sits inside its own Panel<>, so it starts inactive and has a Close clip
        // like the other panels.
        ui.ui_GamePlay_ButtonPause = Panel<UI_PanelCommon>("ButtonPause", canvas);
        Btn("ButtonPause", ui.ui_GamePlay_ButtonPause.transform, game, "GamePause");
        // The game scene's settings panel gets Resume, Menu and Again, and no back button.
        UI_Setting_Gameplay setting = SettingUI(canvas);
        Btn("ButtonResume", setting.transform, setting, "Resume");
        Btn("ButtonMenu", setting.transform, game, "TopMenu");
        Btn("ButtonAgain", setting.transform, game, "PlayAgain");
        ui.ui_Gameplay_Setting = setting;

        UI_Countdown ready = Label("Countdown", canvas).gameObject.AddComponent<UI_Countdown>();
        // Label creates the countdown active, so it is switched off here and waits for
        // ui.countdown to turn it on.
        ready.gameObject.SetActive(false);
        ui.countdown = ready.gameObject;
        // The resume countdown is a separate inactive object, with its own text, that belongs to
        // the game manager.
        Game_Countdown resume = Go("ResumeCountdown", canvas, false).AddComponent<Game_Countdown>();
        resume.textCountdown = Label("ResumeCount", resume.transform);
        game.countdown = resume.gameObject;

        GameObject over = Go("GameOver", canvas, false);
        // The same GameOver object is shared by the UI manager and the game manager.
        ui.gameOverPanel = game.Panel_GameOver = over;
        game.GameOver_Coins = Label("GameOverCoins", over.transform);
        game.GameOver_Rush = Label("Rushes", over.transform);
        game.GameOver_HighScore = Label("BestScore", over.transform);
        game.GameOver_Text_HighScore = Label("HighScoreLabel", over.transform);
        // The new-best badge starts hidden inside the game-over panel.
        game.GameOver_Image_HighScore = Go("NewBestBadge", over.transform, false);
        Btn("ButtonAgain", over.transform, game, "PlayAgain");
        Btn("ButtonMenu", over.transform, game, "TopMenu");
        Btn("ButtonShare", over.transform, ui, "ShareScreenShot");
        Btn("ButtonLeaderboard", over.transform, game, "ShowLeaderboard");
        // Only the game-over panel is hidden for a screenshot.
        game.HideObjectWhenScreenShoot = new[] { over };

        // The tutorial root is inactive and outside the canvas.
        ui.tutorial = Go("Tutorial", null, false);
        Tutorial_Game zone = Go("TutorialZone", ui.tutorial.transform).AddComponent<Tutorial_Game>();
        zone.gameObject.layer = (int)CurrentLayer.Tutorial;
        // The tutorial zone is a 10 × 5 × 10 trigger on the Tutorial layer.
        Box(zone.gameObject, new Vector3(0, 2.5f, 0), new Vector3(10, 5, 10), true);
        zone.sScriptGameControl = control;
        Tutorial_Animation_Script caption = Go("TutorialCaption", canvas, false).AddComponent<Tutorial_Animation_Script>();
        zone.sUi_Tutorial = caption.gameObject;
        zone.sScript_Text = caption;
        caption.textSwipe = "Swipe your car";
        caption.textNice = "Nice";
        caption.textStop = "Stop the car";
        caption.textVeryGood = "Very good";
        caption.textComOn = "Come on";
        caption.textReady = "Ready";
        caption.textTutorial = caption.gameObject.AddComponent<Text>();
        // The caption starts on the swipe text.
        caption.textTutorial.text = caption.textSwipe;
        caption.uiCountDown = ready;
        // Close clip (State 1) ends by sending SetTextAnim; the end clip (State 2) sends PlayGame.
        caption.animTutorial = caption.gameObject.AddComponent<Animator>();
        // Both events use the same state name and differ by the second argument, 1 or 2.
        caption.animTutorial.AddClipEvent(Tutorial_Animation_Script.STATE, 1, 0.5f, "SetTextAnim");
        caption.animTutorial.AddClipEvent(Tutorial_Animation_Script.STATE, 2, 0.5f, "PlayGame");

        UI_ReviewMap review = Go("ReviewMap", canvas, false).AddComponent<UI_ReviewMap>();
        ui.reviewMap = review.gameObject;
        review.mainCamera = camera.gameObject;
        // The review limits run from -30 to 30.
        review.minLimit = -30;
        review.maxLimit = 30;
        review.changeColorGround = marker;
        // The map mask covers two layers, PositionToBuild and Building. The building mask has only
        // Building.
        review.layerMaskMap = (1 << (int)CurrentLayer.PositionToBuild) | (1 << (int)CurrentLayer.Building);
        review.layerMaskBuilding = 1 << (int)CurrentLayer.Building;
        review.posMoveToTemp = target.transform;
        // The review panel is a child of ReviewMap, so it shows only when ui.reviewMap is on.
        UI_PanelReviewMap reviewPanel = Go("PanelReviewMap", review.transform).AddComponent<UI_PanelReviewMap>();
        ui.ui_GamePlay_PanelReviewMap = reviewPanel;
        Btn("ButtonPlay", reviewPanel.transform, review, "ClickButtonPlay");
        Btn("ButtonMenu", reviewPanel.transform, game, "TopMenu");
        Btn("ButtonShare", reviewPanel.transform, ui, "ShareScreenShot");
        game.HideObjectWhenViewMapShareFB = new[] { reviewPanel.gameObject };

        // Slide panels stay active with Open false, so Player's Shown skips their buttons until
        // the game sets Open to true.
        UI_MenuBuilding menu = SlidePanel<UI_MenuBuilding>("MenuBuilding", review.transform);
        ui.ui_GamePlay_MenuBuilding = menu;
        UI_MenuOptionBuilding options = menu.gameObject.AddComponent<UI_MenuOptionBuilding>();
        ItemBuilding item = Go("ItemBuilding", menu.transform).AddComponent<ItemBuilding>();
        Btn("ButtonSelect", item.transform, item, "SelectBuilding");
        item.textPrice = Label("Price", item.transform);
        item.imageBuilding = Go("Picture", item.transform).AddComponent<Image>();
        // The menu holds a single building item.
        options.itemBuildingList.Add(item);
        Btn("ButtonClose", menu.transform, review, "CloseMenuBuilding");
        UI_MenuBuildBuilding buy = SlidePanel<UI_MenuBuildBuilding>("PanelBuy", review.transform);
        ui.ui_GamePlay_PanelBuy = buy;
        // The buy button calls the options component on the building menu, not the review.
        Btn("ButtonBuy", buy.transform, options, "BuyBuilding");
        Btn("ButtonRotate", buy.transform, review, "RotateBuilding");
        Btn("ButtonCancel", buy.transform, review, "CancelBuyBuilding");
        UI_MenuSellBuilding sell = SlidePanel<UI_MenuSellBuilding>("PanelSell", review.transform);
        ui.ui_GamePlay_PanelSell = sell;
        Btn("ButtonSell", sell.transform, review, "SellBuilding");
        // The two rotate buttons call different methods on the review: RotateBuilding when buying
        // and RotationBuildingSelection when selling.
        Btn("ButtonRotate", sell.transform, review, "RotationBuildingSelection");
        Btn("ButtonCancel", sell.transform, review, "CancelSellBuilding");
    }

    // ---------------------------------------------------------------- shared pieces

    static Camera MainCamera()
    {
        GameObject go = Go("Main Camera");
        // The tag lets Camera.main find this camera, which Player's At uses for screen positions.
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 28;
        // No position is set, so the camera stays at the origin. That is why the near plane is
        // negative.
        camera.nearClipPlane = -200;   // an orthographic camera at the map's centre sees what is behind it
        camera.farClipPlane = 400;
        // The camera is tilted 35 degrees around x to look down on the map.
        go.transform.rotation = Quaternion.Euler(35, 0, 0);
        go.AddComponent<SettingCamera>();
        go.AddComponent<Manager_Camera>();
        return camera;
    }

    static Transform Canvas()
    {
        // Each scene gets its own EventSystem next to its Canvas.
        Go("EventSystem").AddComponent<EventSystem>();
        // The canvas is a plain object and starts with no components.
        return Go("Canvas").transform;
    }

    static UI_Setting_Gameplay SettingUI(Transform canvas)
    {
        UI_Setting_Gameplay panel = Panel<UI_Setting_Gameplay>("UI_Setting", canvas);
        // Both sliders run from 0 to 5, and changing either calls the panel method named for it.
        panel.slideMusic = VolumeSlider("MusicSlider", panel, "ChangeValueMusic");
        panel.slideSFX = VolumeSlider("SFXSlider", panel, "ChangeValueSFX");
        Btn("ButtonMusic", panel.transform, panel, "ToggerMusic");
        Btn("ButtonSFX", panel.transform, panel, "ToggerSFX");
        return panel;
    }

    static Slider VolumeSlider(string name, UI_Setting_Gameplay panel, string method)
    {
        Slider slider = Go(name, panel.transform).AddComponent<Slider>();
        // Worked through the formula: 5 gives 0 dB, 2.5 gives -40 dB and 0 gives -80 dB.
        slider.maxValue = 5;   // the mixer gets 80 x (v/5 - 1) dB
        // The listener is added with no argument.
        slider.onValueChanged.AddPersistentListener(panel, method);
        return slider;
    }

    static FacebookManager ShareUI(Transform canvas)
    {
        FacebookManager facebook = Go("Share", canvas).AddComponent<FacebookManager>();
        // The notice and the share panel both start hidden. Their OK and Close buttons hide them
        // again with SetActive(false).
        facebook.panelNotification = Go("ShareNotice", facebook.transform, false);
        facebook.textNotification = Label("ShareNoticeText", facebook.panelNotification.transform);
        Btn("ButtonOK", facebook.panelNotification.transform, facebook.panelNotification, "SetActive", false);
        facebook.panelShare = Go("SharePanel", facebook.transform, false);
        facebook.imageShare = Go("SharePicture", facebook.panelShare.transform).AddComponent<RawImage>();
        Btn("ButtonPost", facebook.panelShare.transform, facebook, "ShareFacebook");
        Btn("ButtonClose", facebook.panelShare.transform, facebook.panelShare, "SetActive", false);
        // The shutter starts inactive.
        facebook.shutter = Go("Shutter", facebook.transform, false);
        return facebook;
    }

    static PopupManager PopupUI(Transform canvas)
    {
        PopupManager popup = Go("Popup", canvas).AddComponent<PopupManager>();
        // The popup panel and RequestBuy start hidden, so until the game opens one, Player's
        // IsOpen treats the holder as closed.
        popup.panePopup = Go("PopupPanel", popup.transform, false);
        popup.popupMessage = Label("PopupMessage", popup.panePopup.transform);
        popup.imageCoin = Go("PopupCoin", popup.panePopup.transform, false).AddComponent<Image>();
        Btn("ButtonOK", popup.panePopup.transform, popup.panePopup, "SetActive", false);
        popup.panelRequestBuy = Go("RequestBuy", popup.transform, false);
        Label("RequestText", popup.panelRequestBuy.transform, "Buy this map?");
        // Yes and No each call the popup method first and then hide the request, in the order they
        // were added.
        Btn("ButtonYes", popup.panelRequestBuy.transform, popup, "ButtonOk")
            .onClick.AddPersistentListener(popup.panelRequestBuy, "SetActive", false);
        Btn("ButtonNo", popup.panelRequestBuy.transform, popup, "ButtonCancel")
            .onClick.AddPersistentListener(popup.panelRequestBuy, "SetActive", false);
        return popup;
    }

    // A panel opened with ShowPanel and closed by its Close clip.
    static T Panel<T>(string name, Transform parent, bool active = false) where T : UI_PanelCommon
    {
        // Panels start inactive unless asked otherwise, and the panel's animator is stored in
        // anim, which Player's SlidOut reads.
        T panel = Go(name, parent, active).AddComponent<T>();
        panel.anim = panel.gameObject.AddComponent<Animator>();
        // With no state argument and CloseClip as the time, the only event on this panel is
        // DisablePanel, 0.3 s into Close.
        panel.anim.AddClipEvent("Close", null, CloseClip, "DisablePanel");
        return panel;
    }

    // A panel that stays active and slides in and out with the animator's Open bool.
    static T SlidePanel<T>(string name, Transform parent) where T : UI_PanelCommon
    {
        // The object stays active and gets no Close clip event. Only the Open bool hides it.
        T panel = Go(name, parent).AddComponent<T>();
        panel.anim = panel.gameObject.AddComponent<Animator>();
        // Setting Open false here makes every slide panel start closed.
        panel.anim.SetBool("Open", false);
        return panel;
    }

    static Button Btn(string name, Transform parent, Object target, string method, object argument = null)
    {
        // Names like ButtonBack repeat across panels, so Player's click picks one by a path suffix
        // or by #k among the shown matches.
        Button button = Go(name, parent).AddComponent<Button>();
        // A null method leaves the button with no listener, as with ButtonStore, whose listener is
        // added by hand.
        if (method != null)
            button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Go(name, parent).AddComponent<Text>();
        // The text defaults to empty, and the screen command skips empty labels.
        label.text = text;
        return label;
    }

    static AudioSource Sound(string name, Transform parent, bool loop = false)
    {
        AudioSource source = Go(name, parent).AddComponent<AudioSource>();
        // Nothing plays on its own; the game has to start each source.
        source.playOnAwake = false;
        source.loop = loop;
        // The clip's name is the same as the source's.
        source.clip = Placeholder<AudioClip>(name);
        return source;
    }

    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        // The names run from name0 to name(count-1).
        for (int i = 0; i < count; i++)
            clips[i] = Placeholder<AudioClip>(name + i);
        return clips;
    }

    static Material Paint(Color color)
    {
        // Each call makes a new material named Paint, so changing one color leaves the others
        // alone.
        Material material = Placeholder<Material>("Paint");
        material.color = color;
        return material;
    }

    // Blank art: an asset with a name and nothing else.
    static T Placeholder<T>(string name) where T : Object, new()
    {
        // The new() constraint lets any asset type with a parameterless constructor get a named
        // blank instance.
        return new T { name = name };
    }

    static BoxCollider Box(GameObject owner, Vector3 center, Vector3 size, bool trigger = false)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        // Triggers are used for the centre zone, the coin pickup and the tutorial zone. All other
        // boxes are solid.
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Keeping local values leaves a child at its parent's origin until a position is set.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // The active flag is applied after parenting, so an object built with false is inactive
        // itself, not only in hierarchy.
        go.SetActive(active);
        return go;
    }

    static GameObject UiGo(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before parenting. UiGo has no active flag, so its objects are
        // always built active.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        return go;
    }
}
