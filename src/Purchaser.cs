/*
 * Sells one consumable coin pack through Unity IAP and shows its localized price in Cost. The
 * store controller and extension provider are static, so the first Purchaser to start runs
 * initialization and later instances reuse the result. Initialization finishes asynchronously in
 * OnInitialized, so Start, Update and the failure callback each read the price again once a
 * controller is stored. BuyConsumable leads to InitiatePurchase, and the store then calls
 * ProcessPurchase, which adds 1000 coins and refreshes the shop's coin text.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Static, so once OnInitialized sets it, it persists for every Purchaser instance.
    /// </summary>
    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Registered with the builder and compared in ProcessPurchase; both uses must match for the
    /// coins to be granted.
    /// </summary>
    private static string kProductIDConsumable = "coins1000";


    //Для google play нужно указать идентификатор. Можно вводить null для iOS
    private static string kProductNameGooglePlayConsumable = "coins1000";

    public Text Cost;

    // Use this for initialization
    private void Start() {
        // Skips initialization when an earlier instance already received a controller.
        if (m_StoreController == null) {
            InitializePurchasing();
        }

        if (m_StoreController != null) {
            // Index 0 is the coin pack, the only product added in InitializePurchasing.
            Cost.text = m_StoreController.products.all[0].metadata.localizedPriceString;
        }
    }

    public void Update() {
        // Polls each frame until the price arrives, since the controller may be set only after
        // Start; once Cost no longer reads "Price" the assignment stops.
        if (Cost.text == "Price" && m_StoreController != null) {
            Cost.text = m_StoreController.products.all[0].metadata.localizedPriceString;
        }
    }
    //сама инициализация

    public void InitializePurchasing() {
        // Keeps a second Initialize call from starting once both store handles are set.
        if (IsInitialized()) {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable, new IDs {
                    {kProductNameGooglePlayConsumable, GooglePlay.Name},
            });

        // The outcome arrives through OnInitialized or OnInitializeFailed rather than as a return
        // value, so the check below succeeds only if a controller was stored earlier.
        UnityPurchasing.Initialize(this, builder);
        if (m_StoreController != null) {
            Cost.text = m_StoreController.products.all[0].metadata.localizedPriceString;
        }
    }

    //проверка инициализован или нет
    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    //обработчик кнопки покупки
    public void BuyConsumable(bool state) {
        // Lets a UI control pass its state; false does nothing.
        if (state) {
            BuyProductID(kProductIDConsumable);
        }
    }

    //попытка покупки
    private void BuyProductID(string productId) {
        // Failures are only logged; no exception leaves this method and the caller gets no result.
        try {
            if (IsInitialized()) {
                var product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                } else
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            } else
                Debug.Log("BuyProductID FAIL. Not initialized.");
        } catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // callback кнопки покупки.
    public void RestorePurchases() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring goes through the Apple extension only; other platforms log and return.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions(result => { Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore."); });
        } else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //автоматика

    //инициализация дала добро
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");

        // Storing both handles makes IsInitialized true, which enables BuyProductID and
        // RestorePurchases.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;


        Cost.text = m_StoreController.products.all[0].metadata.localizedPriceString;
    }


    //инициализация НЕ дала добро
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        if (m_StoreController != null) {
            Cost.text = m_StoreController.products.all[0].metadata.localizedPriceString;
        }
    }


    //вызов процесса покупки
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // Ordinal comparison, so the ID must match exactly, case included.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal)) {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Coins are credited here rather than in BuyProductID because the store calls this
            // only after a purchase goes through.
            GameControllerScript.Controller.Coins += 1000;
            ShopController.Instance.CoinsText.text = GameControllerScript.Controller.Coins.ToString();
        } else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for recognized and unrecognized products alike, so the store treats
        // either as finished.
        return PurchaseProcessingResult.Complete;
    }


    //покупка закончилась печально
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                                product.definition.storeSpecificId, failureReason));
    }
}
