using System;
using System.Collections.Generic;
using System.Linq;
using TalvoZa;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;
using UnityEngine.Store;

public class PurchaserManager : MonoBehaviour, IStoreListener, ILoginListener
{
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	private static IAppleExtensions m_AppleExtensions;

	private CrossPlatformValidator m_validator;
	private const string LogTag = "PurchaserManager";

	private void Awake()
	{
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
	}

	void OnDestroy()
	{
		Debug.Log("+++ OnDestroy");
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnLoadBusinessData);
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnLoadBusinessData);
	}

	public void OnLoadBusinessData()
	{
		if (m_StoreController == null)
			InitializePurchasing();
	}

	public void InitializePurchasing()
	{
		Debug.Log("+++ Init_1");
		Log.Info("Purchaser is initializing.", null);

		if(IsInitialized())
			return;

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(Language.Get("GooglePlayPublicKey"));

		UserConfigData mConfigData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
		if (mConfigData == null)
			return;

		AppFacade.Instance.GetDataManager().ShopData.StoreId = mConfigData.IapStore.GetIapItemListByIndex(0).id;

		mConfigData.AllIapItems = mConfigData.GetAllIapItems();
		foreach (var productId in mConfigData.AllIapItems.Keys)
		{
			var itemList = mConfigData.AllIapItems[productId];
			for (int i = 0; i < itemList.Count; i++)
			{
				if (CPlayerPrefs.GetBool(itemList[i].productId, false))
				{
					Log.Info("老用户购买过此项" + itemList[i].productId, null);
					AppFacade.Instance.GetDataManager().ShopData.PurchaserSucceed(itemList[i].productId);
					CPlayerPrefs.DeleteKey(itemList[i].productId);
				}

				if (AppFacade.Instance.GetDataManager().ShopData.IsPurchaserSucceed(itemList[i].productId))
				{
					itemList[i].isPurchaserSucceed = true;
				}
			}

			//ios上不允许存在重复商品id
			if (itemList.Count != 0)
			{
				builder.AddProduct(productId, (ProductType)int.Parse(itemList[0].productType));
			}
		}

        m_validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        UnityPurchasing.Initialize (this, builder);
		ReportDataManager.IapBeginInit();
	}

	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyConsumable(string productId)
	{
		BuyProductID(productId);
	}

	public void BuyProductID(string productId)
	{
		Debug.Log("+++ BuyProductID:" + productId);
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Log.Info("RestorePurchases FAIL. Not initialized.", null);
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Log.Info("RestorePurchases started ...", null);
			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((result) => {
				Log.Info("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.", null);
				
			});
        }
		else
		{
			Log.Info("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform, null);
		}
    }

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("+++ OnInitialized");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		UserConfigData mConfigData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
		string locale = "unknown";
		foreach(var productId in mConfigData.AllIapItems.Keys)
		{
			var itemList = mConfigData.AllIapItems[productId];
			for (int i = 0; i < itemList.Count; i++)
			{
				Product product = m_StoreController.products.WithID(productId);
				itemList[i].productPrice = product.metadata.localizedPriceString;
				itemList[i].product = product;
				locale = product.metadata.isoCurrencyCode;
				if (!string.IsNullOrEmpty(locale))
				{
					itemList[i].productPrice = System.Text.RegularExpressions.Regex.Replace(itemList[i].productPrice, @"[A-Z]", string.Empty);
				}
				
			}
		}
		
		IsAndroidSubscriptionActive();

        AppFacade.Instance.GetDataManager().BusinessData.CountryCode = locale;
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseInitSuccessful);

		ReportDataManager.ShopGroup(AppFacade.Instance.GetDataManager().BusinessData.ConfigData.GetCurrentUserConfig().ConfigName, 
			AppFacade.Instance.GetDataManager().ShopData.GroupId);
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		ReportDataManager.IapFailInit();
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseInitFailer);
		Log.Info("OnInitializeFailed InitializationFailureReason:" + error, null);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX
		if (GetValidateRiceipt(args.purchasedProduct) == null)
		{
			Log.Info(string.Format("ProcessPurchase: FAIL. Receipt not valid for product: '{0}'", args.purchasedProduct.definition.id), null);
			EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
			return PurchaseProcessingResult.Complete;
		}
#endif
		UserConfigData mConfigData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData;
		var storeId = AppFacade.Instance.GetDataManager().ShopData.StoreId;

		IapItem null_item = null;
		List<IapItem> items = null;
		ProductDefinition product = args.purchasedProduct.definition;

		if(mConfigData.AllIapItems.ContainsKey(product.id))
        {
            items = mConfigData.AllIapItems[product.id];
        }

        null_item = mConfigData.IapStore.GetIapItemById(storeId, product.id);
		if (null_item == null)
		{
            if(items.Count > 0)
            {
                null_item = items[0];
            }
        }

		var type = (IapType)int.Parse(null_item.iapType);
		if(type  == IapType.e_PiggyBank){
			List<IapItem> itemList = AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList;

			for (int i = 0; i < itemList.Count; i++)
			{
				if(itemList[i].productId.Equals(product.id)){
					null_item = itemList[i];
					break;
				}
			}
		}
        if (null_item != null)
        {
            null_item.product = args.purchasedProduct;
        }
        else
        {
            if (product != null)
            {
                ReportDataManager.PostUseExceptoin_new("No Exist Product", product.id);
                Log.Error(string.Format("ProcessPurchase: Error. No Exist Product: '{0}'", product.id), null);
            }
            else
            {
                ReportDataManager.PostUseExceptoin_new("No Exist Product", "ProcessPurchase: Error. No Exist Product");
            }
            return PurchaseProcessingResult.Complete;
        }

        if (product != null)
        {
            Log.Info(string.Format("ProcessPurchase: PASS. Product: '{0}'", product.id), null);
        }

		if (product.type == ProductType.Consumable)
		{
			PurchaseConsumable(null_item);

		}
		else if (product.type == ProductType.NonConsumable)
		{
			PurchaseNonConsumable(null_item);
		}
		else if (product.type == ProductType.Subscription)   
		{
            PurchaseSubscription(null_item, args);
        }

        for (int i = 0; i < items.Count; i++)
        {
            items[i].isPurchaserSucceed = true;
        }

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseFailed);
		Toast.instance.ShowMessage("Purchase failed, please try again.", 1.5f, ToastPositionEnum.low, 35);
		Log.Info(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason), null);
	}

    private void IsIosSubscriptionActive()
    {
    }

    private void IsAndroidSubscriptionActive()
    {
		Debug.Log("+++ IsAndroidSubscriptionActive");
		List<string> contain_sku = new List<string>();
        foreach (Product p in m_StoreController.products.all)
        {
			GooglePurchaseData gp = new GooglePurchaseData(p.receipt);
            if (p.hasReceipt)
            {
                contain_sku.Add(p.transactionID) ;
            }
        }

        string sku = AppFacade.Instance.GetDataManager().ShopData.SubscriptionItems;
        //Subscription不在订阅列表了
        if (!contain_sku.Contains(sku) && !string.IsNullOrEmpty(AppFacade.Instance.GetDataManager().ShopData.SubscriptionItems))
        {
            AppFacade.Instance.GetDataManager().PlayerData.IsSubscription = false;
			AppFacade.Instance.GetDataManager().SkillData.MultiHintCost *= 2;
			AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 0;
            AppFacade.Instance.GetDataManager().ShopData.SubscriptionBeginTime = new DateTime(1970, 1, 1);
            AppFacade.Instance.GetDataManager().ShopData.SubscriptionItems = string.Empty;
        }
    }

	#region ILoginListener initialization interface
	public void OnInitialized(){}
	public void OnInitializeFailed(String message){}
	#endregion


	#region Login implemented interface skeletons
	public void OnLogin(UserInfo userInfo)
	{
	}
	public void OnLoginFailed(string message)
	{
	}
	#endregion

	#region Purchase Consume Function
	private void PurchaseConsumable(IapItem item)
	{
		
		IapType type = (IapType)int.Parse(item.iapType);
		
		if (type == IapType.e_PiggyBank)
		{
			int m = System.Convert.ToInt32(item.piggybankmultiple);
			int mMutiple = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance * m; 
			item.productCoins = mMutiple.ToString();

			AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(mMutiple);

			AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = 0;
			AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = mMutiple;
			AppFacade.Instance.GetDataManager().PiggyBankData.ShowingIapList.Clear();
			AppFacade.Instance.GetDataManager().PiggyBankData.AccountLevel = 0;
			AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount += 1;

			IapStore iapData = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore; 
			int MAX_COUNT = System.Convert.ToInt32(iapData.PiggyBankMaxCount); 

			if(AppFacade.Instance.GetDataManager().PiggyBankData.PurchaseCount >= MAX_COUNT){
				AppFacade.Instance.GetDataManager().PiggyBankData.IsActive = false;
			}

			ReportDataManager.PiggybankObtain();

			EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
		}else{
			AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));
			EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
		}
	}
	private void PurchaseNonConsumable(IapItem item)
	{
		AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd = true;
		EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.RemoveAd);
		if(AppFacade.Instance.GetDataManager().ProcessData.PlayerClickShopItem)
		{
			AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));
			EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
		}else{
			AppFacade.Instance.GetAdManager().DisableAD();
			IapType type = (IapType)int.Parse(item.iapType);
			if (type == IapType.e_Promotion_HalfHint)
			{
				AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes += 1;
				AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(0, 30);
				AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = System.DateTime.Now;
				EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddHintHalfTime);
			}
			else if (type == IapType.e_Promotion_FreeHint)
			{
				AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes += 1;
				AppFacade.Instance.GetDataManager().SkillData.AddHintHalfTime(1, 0);
				AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = System.DateTime.Now;
				EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddHintHalfTime);	
			}
			Toast.instance.ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), 1.5f, ToastPositionEnum.low, 35);
		}
	}
    private void PurchaseSubscription(IapItem item, PurchaseEventArgs args)
    {
		if(!item.isPurchaserSucceed)
		{
        	AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(int.Parse(item.productCoins));
			AppFacade.Instance.GetDataManager().SkillData.AddSpecificHintCount(int.Parse(item.productSpecificHint));
			AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(int.Parse(item.productMultiHint));
		}

		AppFacade.Instance.GetDataManager().SkillData.MultiHintCost /= 2;
        AppFacade.Instance.GetDataManager().SkillData.AddMultiHintCount(1);
		AppFacade.Instance.GetDataManager().SkillData.SubscriptionMultiHintCount = 1;
        AppFacade.Instance.GetDataManager().ShopData.SubscriptionBeginTime = System.DateTime.Now;
        AppFacade.Instance.GetDataManager().ShopData.SubscriptionItems = args.purchasedProduct.transactionID; 
        AppFacade.Instance.GetDataManager().PlayerData.IsSubscription = true;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
    }
	#endregion 

	#region Receipt validation

	public IPurchaseReceipt GetValidateRiceipt(Product p)
	{
		try
		{
			IPurchaseReceipt[] result = m_validator.Validate(p.receipt);
			IPurchaseReceipt lastreceipt = result.LastOrDefault();
            for (int i = 0; i < result.Length; i++)
            {
                Log.Info("Validate" + i + result[i].purchaseDate, null);
            }

            return lastreceipt;
		}
		catch(IAPSecurityException ex)
		{
			Log.Info("Validate Invalid receipt, not unlocking content "+ex.Message, null);
            return null;
		}

	}
	#endregion
}
