/*
 * Builds the building shop list and delegates selection and purchase to UI_ReviewMap. Start makes
 * UI_ReviewMap load its data, then Init fills the first list item and clones it for the remaining
 * GlobalConstants.AMOUNT_BUILDING minus one entries. BuyBuilding buys whatever buildingIDTemp
 * holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_MenuOptionBuilding : MonoBehaviour 
{
	public static UI_MenuOptionBuilding s_Instance;

	public List<ItemBuilding> itemBuildingList;

	public BuildingID buildingIDTemp;

	void Awake()
	{
		s_Instance = this;
	}

	void Start()
	{
		// LoadData must come first, because Init reads buildingDataList.
		UI_ReviewMap.s_Instance.LoadData();
		Init();
	}
	
	private void Init()
	{
		// Needs one item already in itemBuildingList and at least AMOUNT_BUILDING entries in
		// buildingDataList.
		BuildingData buildingData = UI_ReviewMap.s_Instance.buildingDataList[0];
		ItemBuilding itemFirst = itemBuildingList[0];
		itemFirst.imageBuilding.sprite = buildingData.icon;
		itemFirst.textPrice.text = buildingData.price.ToString();
		// Data index i maps to BuildingID value i plus 1, so index 0 gets 1 and index 2 gets 3.
		itemFirst.buildingID = (BuildingID)System.Enum.ToObject(typeof(BuildingID),1);
		
		for (int iIndex = 1; iIndex < GlobalConstants.AMOUNT_BUILDING; iIndex++) 
		{
			// The clone copies the first item's setup, then is moved to the first item's parent
			// below so it becomes a sibling.
			ItemBuilding itemNew = Object.Instantiate(itemFirst, itemFirst.transform );
			itemNew.buildingID = (BuildingID)System.Enum.ToObject(typeof(BuildingID), iIndex + 1);
			
			buildingData = UI_ReviewMap.s_Instance.buildingDataList[iIndex];
			
			itemNew.textPrice.text = buildingData.price.ToString();
			itemNew.imageBuilding.sprite = buildingData.icon;
			
			itemNew.transform.SetParent(itemFirst.transform.parent);
			
			itemBuildingList.Add(itemNew);
		}
	}

	public void SelectBuilding( BuildingID buildingID )
	{
		UI_ReviewMap.s_Instance.ShowBuildingDemo( buildingID );
	}

	public void BuyBuilding()
	{
		UI_ReviewMap.s_Instance.BuyBuilding( buildingIDTemp );
	}
}
