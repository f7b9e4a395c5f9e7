/*
 * One map entry in the selection list. Its two buttons pass the entry itself to ChooseMapManager,
 * which reads mapData and updates the entry's text and images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemMap : MonoBehaviour {
    public MapData mapData;
    public Text textInButton;
    public Image imageLock;
    public Image imageThumbnail;
    public Image imageButton;

    List<MapID> m_MapIDList;

    public void ButtonUnlockMap () {
        ChooseMapManager.s_Instance.BuyMap (this);
    }

    public void ButtonPlay () {
        ChooseMapManager.s_Instance.ButtonPlay (this);
    }
}
