/*
 * Describes the Soomla store catalog. It has one lifetime good that unlocks all levels, bought
 * through the market product id in ALL_LEVELS, and one single-use test good bought with an Android
 * test product id. There are no currencies, currency packs or categories, so those methods return
 * empty arrays.
 */
using UnityEngine;
using Soomla.Store;

public class SoomlaModule : IStoreAssets
{

    public const string ALL_LEVELS = "selvavex_talvovo_alllevels";

    /** Virtual Goods */

    public static VirtualGood ALL_LEVELS_LTVG = new LifetimeVG(
        "All levels",  // name
        "All levels!",  // description
        "alllevels", // item id
        new PurchaseWithMarket(ALL_LEVELS, 0.99));

    /// <summary>
    /// Soomla compares this number with the stored catalog to decide whether to reload the assets,
    /// so it must be raised whenever the goods change.
    /// </summary>
    public int GetVersion()
    {
        return 60;
    }

    /** Virtual Currencies */
    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { };
    }

    /** Virtual Goods */
    public VirtualGood[] GetGoods()
    {
        // TEST_LTVG is declared further down. Static initializers have all run before this
        // instance method can be called, so it is already set here.
        return new[]{
            
            ALL_LEVELS_LTVG,
            TEST_LTVG    
            
        };
    }

    /** Virtual Currency Packs */
    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[] { };
    }

    /** Virtual Categories */
    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { }; 
    }

    /// <summary>
    /// These are Android reserved test product ids. Of the three, only PURCHASED is attached to a
    /// good.
    /// </summary>
    public const string PURCHASED = "android.test.purchased";
    public const string CANSELED = "android.test.canceled";
    public const string refunded = "android.test.refunded";

    public static VirtualGood TEST_LTVG = new SingleUseVG(
        "TEST",  // name
        "TEST!",  // description
        "android.test", // item id
        new PurchaseWithMarket(PURCHASED, 0.99));
}
