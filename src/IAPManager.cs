/*
 * Connects the game to the Unibill billing library. GameManager's startup coroutine calls
 * InitializationCoroutine, which registers the billing callbacks and starts the biller. Once the
 * biller reports ready, past transactions are restored and mapped onto save-data flags. UI buttons
 * call OnPurchaseItem, and each completed purchase grants the matching bombs, lasers or unlocks,
 * marks ads as removed, shows the purchase popup and writes save data. Cancelled, deferred and
 * failed purchases are only logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

using System.Collections;

public class IAPManager : MonoBehaviour {

	public static IAPManager Instance;

	private List<string> skus = new List<string>{
		"remove_ad",
		"buy_3_combos",
		"buy_10_combos",
		"buy_20_combos",
		"buy_100_combos"
	};

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{

	}

	public void Initialize()
	{
		// Without the inventory resource, the component disables its GameObject and returns before
		// subscribing to anything, so no billing callbacks reach this class.
		if(Resources.Load("unibillInventory.json") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}

		// Handlers are attached before Initialise so that callbacks raised during startup are
		// received. Nothing here detaches them, so each extra call to Initialize adds another full
		// set and every callback then runs more than once.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.onDownloadProgressedEvent += (string item, int progress) =>
		{
			Debug.Log(item + " " + progress);
		};
		Unibiller.onDownloadFailedEvent += (item, error) => {
			Debug.LogError(error);
		};
		// Logs the name of each file in the download folder, and prints the contents of files
		// whose names end in txt and are under 10000 bytes.
		Unibiller.onDownloadCompletedEventString += (item, dir) => {
			Debug.Log("Completed download: " + item);
			
			DirectoryInfo info = new DirectoryInfo(dir);
			FileInfo[] fileInfo = info.GetFiles();
			foreach(FileInfo f in fileInfo) {
				Debug.Log(f.Name);
				if(f.Name.EndsWith("txt") && f.Length < 10000) {
					Debug.Log(Unibill.Impl.Util.ReadAllText(f.FullName));
				}
			}
		};
		Unibiller.Initialise(null);
	}

	#region Callbacks

	public IEnumerator InitializationCoroutine()
	{
		// Returns after one frame, possibly before the biller is ready; readiness is reported
		// later through onBillerReady.
		Initialize();
		yield return null;
	}

	// Called when Unibill has initialised successfully.
	private void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
		// Only a SUCCESS state triggers the restore, which reports back through
		// onTransactionsRestored.
		if(state == UnibillState.SUCCESS) {
			Unibiller.restoreTransactions();
		}
	}

	// Called when transactions are restored.
	private void onTransactionsRestored(bool success) {
		Debug.Log("Transactions restored.");
		// Owning any non-consumable sets both the remove-ad flag and the unlimited flag.
		// Otherwise, owning any consumable sets only the remove-ad flag.
		if(Unibiller.AllNonConsumablePurchasableItems.Any(item=>Unibiller.GetPurchaseCount(item) > 0 ))
		{
			UIManager.Instance.mainView.SetButtons();
			DataManager.Instance.gameData.IsRemoveAdPurchased = true;
			DataManager.Instance.gameData.IsUnlimitedBLPurchased = true;
		}
		else if(Unibiller.AllConsumablePurchasableItems.Any(item=>Unibiller.GetPurchaseCount(item) > 0 ))
		{
			DataManager.Instance.gameData.IsRemoveAdPurchased = true;
		}
	}

	// Called when a purchase completes.
	private void onPurchased(PurchaseEvent e) {
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);

		Debug.Log(String.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));

		// Each combo pack adds the same number of bombs and lasers, so buy_10_combos turns 2 bombs
		// and 2 lasers into 12 and 12, and it builds the popup text from localized fragments. Ids
		// with no matching case still run the shared steps below.
		switch(e.PurchasedItem.Id)
		{
		case "remove_ad":
			// Unlocking also sets the failure count to zero, and this case writes data immediately
			// as well as at the end.
			DataManager.Instance.gameData.IsGameUnlocked = true;
			DataManager.Instance.gameData.NoOfTimesFailed = 0;
			DataManager.Instance.WriteData();

			break;
		case "buy_3_combos":
			DataManager.Instance.gameData.NoOfBombs += 3;
			DataManager.Instance.gameData.NoOfLasers += 3;
			UIManager.Instance.purchaseCompleteView.PopupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("You have purchased") + " 3 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Bombs") + ", 3 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Laser") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("+ RemoveAds");
			break;
		case "buy_10_combos":
			DataManager.Instance.gameData.NoOfBombs += 10;
			DataManager.Instance.gameData.NoOfLasers += 10;
			UIManager.Instance.purchaseCompleteView.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("You have purchased") + " 10 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Bombs") + ", 10 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Laser") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("+ RemoveAds");
			break;
		case "buy_20_combos":
			DataManager.Instance.gameData.NoOfBombs += 20;
			DataManager.Instance.gameData.NoOfLasers += 20;
			UIManager.Instance.purchaseCompleteView.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("You have purchased") + " 20 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Bombs") + ", 20 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Laser") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("+ RemoveAds");
			break;
		case "buy_100_combos":
			DataManager.Instance.gameData.NoOfBombs += 100;
			DataManager.Instance.gameData.NoOfLasers += 100;
			UIManager.Instance.purchaseCompleteView.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("You have purchased") + " 100 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Bombs") + ", 100 " + SmartLocalization.LanguageManager.Instance.GetTextValue("Laser") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("+ RemoveAds");
			break;
		case "buy_game":
			DataManager.Instance.gameData.IsGameUnlocked = true;
			DataManager.Instance.gameData.NoOfTimesFailed = 0;
			UIManager.Instance.fadeView.ShowView(new List<GameObject>{UIManager.Instance.mainView.gameObject}, new List<GameObject>{UIManager.Instance.oneTimeLockView.gameObject}, null, null);
			break;
		case "buy_ul_combos":
			DataManager.Instance.gameData.IsUnlimitedBLPurchased = true;
			UIManager.Instance.mainView.SetButtons();
			UIManager.Instance.purchaseCompleteView.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("You have purchased") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Unlimited") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Bombs") + ", " + SmartLocalization.LanguageManager.Instance.GetTextValue("Unlimited") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Laser") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("+ RemoveAds");
			break;
		default:
			break;
		}

		// These steps run for every completed purchase: the level-data save is passed to the
		// internet checker, ads are marked removed, and the popup and power counts refresh. Save
		// data is written last so it includes every change above.
		InternetChecker.Instance.DoInternetActivity(PushManager.Instance.SaveLevelData, false);
		DataManager.Instance.gameData.IsRemoveAdPurchased = true;
		UIManager.Instance.purchaseCompleteView.ShowView();
		UIManager.Instance.gamePlayView.SetPowersValue();
		DataManager.Instance.WriteData();
	}

	// Called when a purchase is cancelled by the user.
	private void onCancelled(PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
	}

	// Called when a purchase is deferred.
	private void onDeferred(PurchasableItem item) {
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	// Called when a purchase fails.
	private void onFailed(PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
	}

	

	/// <summary>
	/// Only starts the purchase, with an empty second argument; the result arrives later through
	/// the callbacks above.
	/// </summary>
	public void OnPurchaseItem(string sku)
	{
		Unibiller.initiatePurchase(sku, string.Empty);
	}
	#endregion
}
