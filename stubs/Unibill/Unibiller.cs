// Stand-in for the Unibill billing library: reads the inventory resource and answers every purchase as unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id;
	public string name;
	public bool consumable;
	internal int purchaseCount;
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	public PurchaseEvent(PurchasableItem item, string receipt)
	{
		PurchasedItem = item;
		Receipt = receipt;
	}
}

public static class Unibiller
{
	private static List<PurchasableItem> items = new List<PurchasableItem>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<string, int> onDownloadProgressedEvent;
	public static event Action<PurchasableItem, string> onDownloadFailedEvent;
	public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

	public static PurchasableItem[] AllNonConsumablePurchasableItems { get { return items.Where(i => !i.consumable).ToArray(); } }
	public static PurchasableItem[] AllConsumablePurchasableItems { get { return items.Where(i => i.consumable).ToArray(); } }

	// Reads the inventory afresh (every count 0).
	public static void Initialise(List<PurchasableItem> runtimeProducts)
	{
		// The runtimeProducts argument is ignored here, while Unibill adds such runtime products
		// to its inventory.
		items = JsonConvert.DeserializeObject<List<PurchasableItem>>((Resources.Load("unibillInventory.json") as TextAsset).text);
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	public static void initiatePurchase(string purchasableId, string developerPayload)
	{
		// Every purchase is reported as failed at once in this stub, where Unibill would hand it
		// to the platform's store.
		if (onPurchaseFailed != null) onPurchaseFailed(items.First(i => i.Id == purchasableId));
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return item.purchaseCount;
	}

	// For tests: the store reports the purchase of this item as paid.
	public static void CompletePurchase(string id)
	{
		PurchasableItem item = items.First(i => i.Id == id);
		item.purchaseCount++;
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "receipt-" + id));
	}

}

namespace Unibill.Impl
{
	public static class Util
	{
		public static string ReadAllText(string path)
		{
			return File.ReadAllText(path);
		}
	}
}
