/*
 * Wraps Unity IAP for one non-consumable product. Instance is created lazily, Init registers the
 * product and starts store initialization, and the store calls back OnInitialized or
 * OnInitializeFailed to set m_Inited. BuyProduct and GetProdectPrice reach the store only after
 * that flag is set; before it they start Init again and return. A completed purchase saves
 * KeyRemoveAD, sets GameManager.m_RemoveAd and hides a corner item on the start window.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : IStoreListener
{

    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }
    private IStoreController m_Controller;
    private IExtensionProvider m_Extensions;
    private bool m_Inited;
    /// <summary>
    /// ProcessPurchase(string) does not look at the id it receives, so any product reported as
    /// bought takes the same path.
    /// </summary>
    internal string m_ProductName = "2048ballpool_removead";

    public void Init()
    {
        var _builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        _builder.AddProduct(m_ProductName, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, _builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_Extensions = extensions;
        m_Inited = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        m_Inited = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        ProcessPurchase(e.purchasedProduct.definition.id);
        // Returning Complete tells the store the purchase has been handled, so it is not delivered
        // again on a later launch.
        return PurchaseProcessingResult.Complete;
    }

    private void ProcessPurchase(string productID)
    {
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyRemoveAD, true.ToString());
        GameManager.m_RemoveAd = true;
        // GetWindow returns null for a window never opened through WindowManager, so this line
        // needs Window_Start to have been opened first.
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).m_CornerTrans[1].gameObject.SetActive(false);
        UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtPurchaseSuccess));
        SoundManager.Instance.PlayEffect(SoundName.effect_purchase);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtPurchaseFailed));
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).RefreshCorners(false);
    }
    public void BuyProduct(string productID)
    {
        if (!m_Inited)
        {
            Init();
            return;
        }
        m_Controller.InitiatePurchase(productID);
    }

    public string GetProdectPrice(string productID)
    {
        if (!m_Inited)
        {
            Init();
            return "Loading";
        }
        Product[] _products = m_Controller.products.all;
        for (int i = 0; i < _products.Length; i++)
        {
            if (_products[i].definition.id.Equals(productID))
            {
                return _products[i].metadata.localizedPriceString;
            }
        }
        // Also returned when the id is not among the store's products.
        return "Loading";
    }
    public void RestoreTransaction()
    {
        // Needs m_Extensions from OnInitialized; the callback receives true when the restore
        // finished successfully.
        m_Extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
         {
             if (result)
             {
                 UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtRestoreSuccess));
                 SoundManager.Instance.PlayEffect(SoundName.effect_purchase);
             }
             else
             {
                 UIRoot.Instance.ShowFloat(LanguageManager.Instance.GetLanguage(LanguageID.TxtRestoreFailed));
             }
         });
    }
}
