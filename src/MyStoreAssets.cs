/*
 * Declares the diamond packs that Store passes to StoreController.Initialize; when a purchase is
 * paid, the pack's CurrencyAmount is added to the user's diamonds.
 */
using Soomla;

/// <summary>
/// The diamond packs sold for real money.
/// </summary>
public class MyStoreAssets : IStoreAssets {
	/// <summary>
	/// BuyItem takes the first pack whose item id matches, so each id must stay unique.
	/// </summary>
	public static readonly VirtualCurrencyPack Diamond10 = new VirtualCurrencyPack("10 Diamonds", "diamond_pack_10", 10);
	public static readonly VirtualCurrencyPack Diamond50 = new VirtualCurrencyPack("50 Diamonds", "diamond_pack_50", 50);
	public static readonly VirtualCurrencyPack Diamond100 = new VirtualCurrencyPack("100 Diamonds", "diamond_pack_100", 100);

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[] { Diamond10, Diamond50, Diamond100 };
	}
}
