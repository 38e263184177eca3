using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Drives the store: initialises it with the products, starts purchases, and hands a completed
/// purchase's receipt to the server. Sits on the GameManager object.
/// </summary>
public class Purchaser : GeneralScript, IStoreListener
{
	// The store's product ids (the server's diamond pack ids).
	public string[] productIDs = new string[0];

	IStoreController storeController;

	#region STORE
	void Start()
	{
		if (storeController != null)
			return;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in productIDs)
			builder.AddProduct(id, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	// The store's product, or null when the store is not ready or does not know the id.
	public Product GetIAPDetails(string productId)
	{
		if (storeController == null)
			return null;
		return storeController.products.WithID(productId);
	}

	public void BuyProductID(string productId)
	{
		Product product = GetIAPDetails(productId);
		if (product != null && product.availableToPurchase)
			storeController.InitiatePurchase(product);
		else
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, Translate("This product is not available in the store."));
	}
	#endregion

	#region IStoreListener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		LogWarning("Store initialisation failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("product_id", e.purchasedProduct.definition.id);
		dict.Add("receipt", e.purchasedProduct.receipt);
		ServerManager.instance.DoRequest("MStore", "validate_purchase", dict);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, Translate("The purchase failed") + ": " + reason);
	}
	#endregion
}
