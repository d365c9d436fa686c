using UnityEngine;
using Soomla;

/// <summary>
/// Starts the store and hears of purchases: a paid pack adds its diamonds; a cancelled one changes
/// nothing.
/// </summary>
public class Store : MonoBehaviour {
	public const int STORE_CONNECTING = 0;
	public const int STORE_CONNECTED = 1;
	public const int STORE_COMPLETED = 2;

	public int state = STORE_CONNECTING;

	void Start() {
		StoreEvents.OnStoreControllerInitialized += onStoreInitialized;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreController.Initialize(new MyStoreAssets());
	}

	void onStoreInitialized() {
		state = STORE_CONNECTED;
	}

	void onMarketPurchase(VirtualCurrencyPack pack) {
		Singleton<DataMgr>.Instance.uData.Diamond += pack.CurrencyAmount;
		state = STORE_COMPLETED;
	}
}
