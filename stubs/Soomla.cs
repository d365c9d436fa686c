// Stand-in for the Soomla store SDK, a billing service that can't be had here. Every purchase is
// answered as cancelled (unpaid), unless a test has called StoreInventory.LetNextPurchasePass.
using System;
using System.Linq;

namespace Soomla {
	/// <summary>
	/// The goods that the game sells.
	/// </summary>
	public interface IStoreAssets {
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	public class VirtualCurrencyPack {
		public readonly string Name;
		public readonly string ItemId;
		public readonly int CurrencyAmount;

		public VirtualCurrencyPack(string name, string itemId, int currencyAmount) {
			Name = name;
			ItemId = itemId;
			CurrencyAmount = currencyAmount;
		}
	}

	public static class StoreEvents {
		public static event Action OnStoreControllerInitialized;
		public static event Action<VirtualCurrencyPack> OnMarketPurchase;
		public static event Action<VirtualCurrencyPack> OnMarketPurchaseCancelled;

		internal static void Initialized() { if (OnStoreControllerInitialized != null) OnStoreControllerInitialized(); }
		internal static void Purchased(VirtualCurrencyPack pack) { if (OnMarketPurchase != null) OnMarketPurchase(pack); }
		internal static void Cancelled(VirtualCurrencyPack pack) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(pack); }

		internal static void Reset() {
			OnStoreControllerInitialized = null;
			OnMarketPurchase = null;
			OnMarketPurchaseCancelled = null;
		}
	}

	public static class StoreController {
		internal static IStoreAssets assets;

		/// <summary>
		/// Starts the store with the game's goods; it is up at once.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets) {
			assets = storeAssets;
			StoreEvents.Initialized();
		}
	}

	public static class StoreInventory {
		static bool nextPurchasePasses;

		/// <summary>
		/// For a test's own use only: lets the next purchase be paid.
		/// </summary>
		public static void LetNextPurchasePass() { nextPurchasePasses = true; }

		public static void BuyItem(string itemId) {
			VirtualCurrencyPack pack = StoreController.assets.GetCurrencyPacks().First(p => p.ItemId == itemId);
			if (nextPurchasePasses) {
				nextPurchasePasses = false;
				StoreEvents.Purchased(pack);
			} else {
				StoreEvents.Cancelled(pack);
			}
		}

		internal static void Reset() {
			nextPurchasePasses = false;
			StoreController.assets = null;
			StoreEvents.Reset();
		}
	}
}
