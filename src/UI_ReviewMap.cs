using UnityEngine;
using ObserverFramework;
using System.Collections;

public class UI_ReviewMap : MonoBehaviour
{
    public BuildingID buildingID;
    public static UI_ReviewMap s_Instance;
    public GameObject mainCamera;
    public float minLimit;
    public float maxLimit;
    public GameObject changeColorGround;
    float mMinZoom;
    float mMaxZoom;
    private Vector3 deltaTouch;
    private Vector3 lasTouch;
    public bool isDrag;
    public bool isClick;
    
    Ray ray;
    RaycastHit hit;
    public LayerMask layerMaskMap;
    public LayerMask layerMaskBuilding;
    [HideInInspector]
    public BuildingData[] buildingDataList;
    public Transform posMoveToTemp;
    private BuildingPosition m_PosSelected;
    private BuildingObject m_BuildingSelected;
    private const string AXIS_NAME = "Mouse ScrollWheel";
    private BuildingObject m_BuildingDemo;
    private bool m_IsSelectedPos;
    float mZoomFactor = 0.4f;
    float mPerspectiveZoomSpeed = 0.5f;
    float mOrthoZoomSpeed = 0.5f;
    public float speedDrag = 2f;
    private bool isRotate;
    #region  UNITY FUNCTIONS
    Vector3 m_RotateBuilding = new Vector3(0,90,0);
#region  INIT FUNCTIONS

    private void Awake()
    {
        s_Instance = this;
    }
    
    #endregion INIT FUNCTIONS

    #region UPDATE FUNCTIONS
    
    IEnumerator Start()
    {
        while(MapManager.s_Instance == null)
        {
            yield return new WaitForEndOfFrame();
        }
        m_BuildingDemo = BuildMapManager.s_Instance.buildingListCopy[0];
        this.RegisterListener(EventID.GameStatus, (sender, param) => {
            DeactiveObject((GameStatus)param);
		});
        mMinZoom = MapManager.s_Instance.cameraSizes[1];
        mMaxZoom = MapManager.s_Instance.cameraSizes[2];
        m_PosSelected = MapManager.s_Instance.buildingPositionList[0];
    }

    public void ClickButtonPlay()
    {
        MapManager.s_Instance.parentOfSells.SetActive(false);
        Game_Manager.sInstance.ResetCameraToPlay();
    }
    public void LoadData()
    {
        buildingDataList = GameDataManager.s_Instance.GetBuildingList();
    }
    void Update()
    {
        if (Global_Settings.s_GameStatus != GameStatus.ViewMap)
            return;

        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, posMoveToTemp.position, Time.deltaTime * speedDrag);
        SelectPositionToBuild();
        if (m_IsSelectedPos) {
            LockCameraWhenSelectPos();
        } 
        else {
            MoveCamera();
            ZoomInZoomOut();
        }
    }
    bool m_IsOverlayUI = false;
    bool isOverlay(){
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()){
            return true;
        }
        for(int i=0;i<Input.touches.Length;i++){
            if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
                return true;
            }
        }
        return false;
    }
    private void SelectPositionToBuild()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            m_IsOverlayUI = isOverlay();
        }

        if (Input.GetMouseButtonUp(0))
        {
            if(m_IsOverlayUI){
                return;
            }
            if (m_PosSelected.positionData.buildingID == BuildingID.NoBuilding) {
                m_PosSelected.gameObjectSignSell.SetActive(true);
            }
            SaveBuildingRotation();
            HideBuildingDemo();
            HideAllPanel();
            if (Physics.Raycast(ray,out hit, Mathf.Infinity, layerMaskMap))
            {
                if (isClick)
                {
                    changeColorGround.transform.position = hit.transform.position + new Vector3(0,0.1f,0);
                    changeColorGround.SetActive(true);
                    UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.DeactiveGameObject();
                    if (hit.collider.gameObject.layer == (int)CurrentLayer.PositionToBuild)
                    {
                        m_PosSelected = hit.transform.GetComponent<BuildingPosition>();
                        m_BuildingSelected = m_PosSelected.buildingObject;

                        m_PosSelected.gameObjectSignSell.SetActive(false);
                        if (m_PosSelected.positionData.buildingID == BuildingID.NoBuilding)
                        {
                            ShowMenuBuilding();
                        }
                        else
                        {
                            SelectPositionHasBuilding();
                        }
                    }
                    else
                    {
                        m_BuildingSelected = hit.transform.GetComponent<BuildingObject>();
                        m_PosSelected = m_BuildingSelected.buildingPosition;

                        SelectPositionHasBuilding();
                    }
                    m_IsSelectedPos = true;
                }
            }
            else
            {
               m_IsSelectedPos = false;
               changeColorGround.SetActive(false);
            }
        }
    }

    void MoveCamera()
    {
		for(int i = 0 ; i < Input.touches.Length ; i++){
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId)) 
			{
				return;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			deltaTouch = Vector3.zero;
			lasTouch = Input.mousePosition;
			isDrag = false;
			isClick = true;
		}

		if (Input.GetMouseButton(0))
		{
			deltaTouch = Input.mousePosition - lasTouch;
			lasTouch = Input.mousePosition;
			if(deltaTouch.sqrMagnitude >= 1 && !isDrag){
				isDrag = true;
				isClick = false;
			}
			
			if(isDrag){
                Vector3 cameraDrag = deltaTouch;
                cameraDrag.x = -deltaTouch.x;
                cameraDrag.z = -deltaTouch.y;
                cameraDrag.y = 0f;
				posMoveToTemp.Translate(cameraDrag * 0.1f, Space.World);

				Vector3 pos = posMoveToTemp.position;
				pos.x = Mathf.Clamp(pos.x, minLimit, maxLimit);
                pos.y = 0f;
				pos.z = Mathf.Clamp (pos.z, minLimit, maxLimit);
				posMoveToTemp.position = pos;
			}
		}
	}
    /// <summary>
    /// Lưu building rotation
    /// </summary>
    void SaveBuildingRotation()
    {
        if (isRotate)
        {
            m_PosSelected.positionData.buildingRotation = m_BuildingSelected.transform.rotation;
            GameDataManager.s_Instance.SavePosBuit(m_PosSelected.positionData, ChooseMapManager.s_MapSelectedID);
            isRotate = false;
        }
    }
    /// <summary>
    /// Lock Camera when select pos to click
    /// </summary>
    public void LockCameraWhenSelectPos()
    {
        posMoveToTemp.position = m_PosSelected.transform.position;
    }

    void ZoomInZoomOut()
    {
        float axisValue = Input.GetAxis(AXIS_NAME);

        if (Mathf.Abs(axisValue) > 0.01f)
        {
            Camera.main.orthographicSize += axisValue * mZoomFactor;
            Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, mMinZoom, mMaxZoom);

        }


        #if UNITY_EDITOR || UNITY_STANDALONE
        #else
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPreviousPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePreviousPos = touchOne.position - touchOne.deltaPosition;

            float preTouchDeltaMag = (touchZeroPreviousPos - touchOnePreviousPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            float deltaMagDiff = preTouchDeltaMag - touchDeltaMag;

            if (Camera.main.orthographic)
            {
                if (Camera.main.orthographicSize <= MapManager.s_Instance.cameraSizes[2] ||
                    Camera.main.orthographicSize >= MapManager.s_Instance.cameraSizes[1])
                {
                    Camera.main.orthographicSize += deltaMagDiff * mOrthoZoomSpeed;
                    Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, mMinZoom, mMaxZoom);
                }
            }
            else
            {
                Camera.main.orthographicSize += deltaMagDiff * mPerspectiveZoomSpeed;

                Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, mMinZoom, mMaxZoom);
            }
        }
        #endif

    }

   private void DeactiveObject(GameStatus status){
       if(status != GameStatus.ViewMap)
            gameObject.SetActive(false);
   }

   public void SellBuilding(){
        int goal = GameDataManager.s_Instance.GetCoin();
        goal += buildingDataList[(int)m_BuildingSelected.buildingID-1].price/2;
        GoogleAnalyticsV4.instance.LogEvent(LogCategoly.GamePlay.ToString(), "Sell Building", buildingDataList[(int)m_BuildingSelected.buildingID-1].name, 1);
        if (isRotate)
        {
            isRotate = false;
        }
        Game_Manager.sInstance.ChangeCoinValue(goal);

        CloseSellBuilding();
        Destroy(m_BuildingSelected.gameObject);
        m_PosSelected.positionData.buildingID = BuildingID.NoBuilding;
        m_PosSelected.gameObjectSignSell.SetActive(true);
        GameDataManager.s_Instance.RemoveBuilding(m_PosSelected.positionData, ChooseMapManager.s_MapSelectedID);
   }
   public void CancelSellBuilding(){
        SaveBuildingRotation();
        CloseSellBuilding();
   }
   public void CancelBuyBuilding(){
        HideBuildingDemo();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelBuy.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.ShowAnimaton();
   }
   private void CloseSellBuilding(){
        changeColorGround.SetActive(false);
        m_IsSelectedPos = false;
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.ActiveGameObject();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelSell.HideAnimation();
   }
   public void CloseBuyBuilding(){
        changeColorGround.SetActive(false);
        m_IsSelectedPos = false;
        HideBuildingDemo();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelBuy.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.ActiveGameObject();
    }
    public void CloseMenuBuilding(){
        if (m_PosSelected.positionData.buildingID == BuildingID.NoBuilding)
        {
            m_PosSelected.gameObjectSignSell.SetActive(true);
        }
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.ActiveGameObject();
        BackFromMenuBuilding();
    }
    private void SelectPositionHasBuilding(){
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelSell.ShowAnimaton();
    }
    private void ShowMenuBuilding(){
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.ShowAnimaton();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.DeactiveGameObject();
    }
    private void HideAllPanel(){
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelReviewMap.ActiveGameObject();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelSell.HideAnimation();
        UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelBuy.HideAnimation();
    }
    public void BackFromMenuBuilding(){
        HideBuildingDemo();
        m_IsSelectedPos = false;
        changeColorGround.SetActive(false);
    }
    public void BuyBuilding(BuildingID buildingID){
        int goal = GameDataManager.s_Instance.GetCoin();
        int costBuilding = buildingDataList[(int)buildingID - 1].price;
        goal -= costBuilding;
        Game_Manager.sInstance.ChangeCoinValue(goal);

        m_PosSelected.positionData.buildingID = buildingID;
        m_PosSelected.positionData.buildingRotation = m_BuildingDemo.transform.rotation;
        MapManager.s_Instance.AddBuilding(m_PosSelected);
        GameDataManager.s_Instance.SavePosBuit(m_PosSelected.positionData, ChooseMapManager.s_MapSelectedID);
        //Save achievement
        int valueOld = AchievementManager.s_Instance.GetValueAchievement(AchievementID.BuildHouse);
        AchievementManager.s_Instance.SaveAchievementData(AchievementID.BuildHouse, ++valueOld);
        CloseBuyBuilding();
    }

    public void ShowBuildingDemo(BuildingID buildingID){
        int goal = GameDataManager.s_Instance.GetCoin();
        int costBuilding = buildingDataList[(int)buildingID - 1].price;
        if(goal >= costBuilding){
            GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Click.ToString(), "Buy Building ", "Enough coin", 1);
            GoogleAnalyticsV4.instance.LogEvent(LogCategoly.GamePlay.ToString(), "Buy Building", buildingDataList[(int)buildingID-1].name, 1);
            HideBuildingDemo();
            m_BuildingDemo = BuildMapManager.s_Instance.GetBuildingDemo(m_PosSelected.transform.position, buildingID);
            UI_MenuOptionBuilding.s_Instance.buildingIDTemp = buildingID;
            UI_Manager_GamePlay.s_Instance.ui_GamePlay_MenuBuilding.HideAnimation();
            UI_Manager_GamePlay.s_Instance.ui_GamePlay_PanelBuy.ShowAnimaton();
        }else{
            GoogleAnalyticsV4.instance.LogEvent(LogCategoly.Click.ToString(), "Buy Building ", "Not enough coin", 1);
            PopupManager.s_Instance.ShowPopup(GlobalConstants.NOT_ENOUGH_COIN, PopupCategory.NotEnoughCoin);
        }
    }
    public void HideBuildingDemo(){
        if(m_BuildingDemo.gameObject.activeSelf){
            m_BuildingDemo.gameObject.SetActive(false);
        }
    }
    public void RotateBuilding()
    {
        m_BuildingDemo.transform.Rotate(m_RotateBuilding);
    }
    public void RotationBuildingSelection()
    {
        isRotate = true;
        m_BuildingSelected.transform.Rotate(m_RotateBuilding);
    }

    #endregion UPDATE FUNCTIONS
    #endregion UNITY FUNCTIONS
}
