/*
 * Sets up Unity IAP with one non-consumable product that removes ads and three consumable hint
 * packs, and turns completed purchases into CloudVariables changes. The store controller and
 * extension provider are static and set only in OnInitialized; every price, buy and restore call
 * checks them first. ProcessPurchase matches the product ID with an ordinal comparison and applies
 * its effect, which also saves through CloudSaveScript. It then refreshes the matching UI
 * controller when a SceneManager instance exists.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Purchasing;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so they outlive this component; Start skips initialization once any instance has
	/// completed it.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	
	/// <summary>
	/// Each ID must also be added in InitializePurchasing; prices and purchases look products up by
	/// these store-specific IDs.
	/// </summary>
	public static string kProductIDRemoveAds = "com.valvoto.tebakkata.removeads";
	public static string kProductID30Hints = "com.valvoto.tebakkata.30hints";
	public static string kProductID100Hints = "com.valvoto.tebakkata.100hints";
	public static string kProductID300Hints = "com.valvoto.tebakkata.300hints";

	// Called when the script is enabled
	void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}
	
	/// <summary>
	/// Returns early when already initialized. The result arrives asynchronously in OnInitialized
	/// or OnInitializeFailed.
	/// </summary>
	public void InitializePurchasing() 
	{
		if (IsInitialized())
		{
			return;
		}
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		// Remove-ads is non-consumable, so ownership persists; the hint packs are consumable and
		// can be bought again.
		builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable);
		builder.AddProduct(kProductID30Hints, ProductType.Consumable);
		builder.AddProduct(kProductID100Hints, ProductType.Consumable);
		builder.AddProduct(kProductID300Hints, ProductType.Consumable);
		
		UnityPurchasing.Initialize(this, builder);
	}
	
	/// <summary>
	/// OnInitialized sets both fields together.
	/// </summary>
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	public string GetRemoveAdsPrice()
	{
		return GetProductPrice(kProductIDRemoveAds);
	}
	
	public string Get30HintsPrice()
	{
		return GetProductPrice(kProductID30Hints);
	}
	
	public string Get100HintsPrice()
	{
		return GetProductPrice(kProductID100Hints);
	}
	
	public string Get300HintsPrice()
	{
		return GetProductPrice(kProductID300Hints);
	}
	
	public void BuyRemoveAds()
	{
		BuyProductID(kProductIDRemoveAds);
	}
	
	public void Buy30Hints()
	{
		BuyProductID(kProductID30Hints);
	}

	public void Buy100Hints()
	{
		BuyProductID(kProductID100Hints);
	}
	
	public void Buy300Hints()
	{
		BuyProductID(kProductID300Hints);
	}
	
	/// <summary>
	/// Returns the store's localized price string, or a fixed fallback label when the store is not
	/// ready or the product is missing or unavailable.
	/// </summary>
	private string GetProductPrice(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithStoreSpecificID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				return product.metadata.localizedPriceString;
			}
			else
			{
				Debug.Log("Get Product Price: FAIL.");
			}
		}
		else
		{
			Debug.Log("Get Product Price FAIL. Not initialized.");
		}

		return "Beli";
	}
	
	/// <summary>
	/// Only starts the purchase; the outcome is delivered later to ProcessPurchase or
	/// OnPurchaseFailed.
	/// </summary>
	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithStoreSpecificID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// Restore runs only on iOS and macOS players, through the Apple extension; other platforms
		// just log.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log ("RestorePurchases started ...");

			IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
			apple.RestoreTransactions((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	// IStoreListener way of receiving initialization result

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	// IStoreListener way of receiving purchasing result
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// The branches differ only in which CloudVariables change they make and which controller
		// they refresh; the hint counts 30, 100 and 300 match the pack IDs.
		if (string.Equals(args.purchasedProduct.definition.id, kProductIDRemoveAds, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			CloudVariables.RemoveAds ();

			// Without a SceneManager instance the UI refresh is skipped, but the data change and
			// save still happen.
			if (SceneManager.instance != null) {
				((MainSettingsController)SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.MAIN_SETTINGS).GetComponent (typeof(MainSettingsController))).SetSettingsContent ();
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductID30Hints, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			CloudVariables.AddHints(30);

			if (SceneManager.instance != null) {
				((GameBuyCoinsController)SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_BUY_COINS).GetComponent (typeof(GameBuyCoinsController))).BuyHintsSuccessfull(30);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductID100Hints, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			CloudVariables.AddHints(100);

			if (SceneManager.instance != null) {
				((GameBuyCoinsController)SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_BUY_COINS).GetComponent (typeof(GameBuyCoinsController))).BuyHintsSuccessfull(100);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductID300Hints, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			CloudVariables.AddHints(300);

			if (SceneManager.instance != null) {
				((GameBuyCoinsController)SceneManager.instance.GetControllerGameObject (ControllerIDs.ID.GAME_BUY_COINS).GetComponent (typeof(GameBuyCoinsController))).BuyHintsSuccessfull(300);
			}
		}
		else {
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}
		
		// Complete is returned for every product, including unrecognized ones, so Unity IAP treats
		// each transaction as finished.
		return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
