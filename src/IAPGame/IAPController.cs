/*
 * Sells coin packs as one object that lasts across scene loads: BuyProductID starts a store
 * purchase for a pack index, and the store answers through OnPurchased or OnPurchaseFailed. On
 * success the pack's coins are added to the saved total, the purchase is saved, the banner is
 * hidden and a popup shows the amount.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace IAPGame
{
    /// <summary>
    /// Sells the coin packs. Pack i is productIDs[i] and gives coinPacks[i] coins; both are set in
    /// the scene. A purchase also removes the ads.
    /// </summary>
    public class IAPController : MonoBehaviour
    {
        public static IAPController Instance;

        public string[] productIDs;
        public int[] coinPacks;

        /// <summary>
        /// The first instance registers itself and survives scene loads; any later copy destroys
        /// its whole GameObject, so only one controller gets the store callbacks.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (this != Instance)
            {
                Destroy(gameObject);
            }
        }

        public void BuyProductID(int index)
        {
            // An index outside productIDs passes null as the product id; for example, index 3 with
            // three ids gives null.
            string productID = index >= 0 && index < productIDs.Length ? productIDs[index] : null;
            Store.InitiatePurchase(productID, OnPurchased, OnPurchaseFailed);
        }

        void OnPurchased(string productID)
        {
            // The pack is found by the product id's position in productIDs, so productIDs and
            // coinPacks must line up index for index.
            int coins = coinPacks[System.Array.IndexOf(productIDs, productID)];
            Debug.Log("Purchased " + productID + ": " + coins + " coins");
            // The new total is the saved coin count plus the pack, for example 120 saved and a 500
            // pack gives 620.
            Game_Manager.sInstance.ChangeCoinValue(GameDataManager.s_Instance.GetCoin() + coins);
            GameDataManager.s_Instance.SaveBoughIAP();
            Plugin.AdmobController.instance.hideBanner();

            PopupManager.s_Instance.imageCoin.gameObject.SetActive(true);
            PopupManager.s_Instance.ShowPopup(GlobalConstants.PURCHASE_COIN + "<size=60><color=#FF0000FF>" + coins + "</color></size>", PopupCategory.Non);
            Manager_Sound.s_Instance.EffectBuyItem();
        }

        void OnPurchaseFailed(string productID, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase of " + productID + " failed: " + reason);
            // The coin image is turned off so the failure popup shows no coin icon.
            PopupManager.s_Instance.imageCoin.gameObject.SetActive(false);
            PopupManager.s_Instance.ShowPopup(GlobalConstants.PURCHASE_FAIL, PopupCategory.Non);
        }
    }
}
