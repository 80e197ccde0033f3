// A stand-in for the Soomla store SDK (Soomla.Store): a billing stand-in that answers unpaid. It keeps the goods
// the game's IStoreAssets declares; every balance is 0 and every market purchase is started and then cancelled,
// so OnMarketPurchase is never raised. Only a test may set a balance (StoreInventory.SetBalanceForTests).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	/// <summary>The goods and currencies a game offers in its store.</summary>
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>An item of the store, known by its item id.</summary>
	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	/// <summary>How an item is paid for.</summary>
	public abstract class PurchaseType
	{
	}

	/// <summary>An item paid for with real money through the platform's market.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	/// <summary>A product of the platform's market.</summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketDescription;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>A good bought once and kept for ever.</summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	/// <summary>A good used up when used.</summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCurrency
	{
	}

	public class VirtualCurrencyPack
	{
	}

	public class VirtualCategory
	{
	}

	/// <summary>The store's events; the game subscribes to them before initializing the store.</summary>
	public static class StoreEvents
	{
		// The stand-in never pays, refunds or refreshes market items, so some events are only subscribed to.
#pragma warning disable 0067
		public static event Action OnSoomlaStoreInitialized;
		public static event Action OnBillingSupported;
		public static event Action OnBillingNotSupported;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<PurchasableVirtualItem> OnMarketRefund;
		public static event Action OnMarketItemsRefreshStarted;
		public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static event Action<int> OnUnexpectedStoreError;
#pragma warning restore 0067

		internal static void SoomlaStoreInitialized() { OnSoomlaStoreInitialized?.Invoke(); }
		internal static void BillingSupported() { OnBillingSupported?.Invoke(); }
		internal static void MarketPurchaseStarted(PurchasableVirtualItem item) { OnMarketPurchaseStarted?.Invoke(item); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item) { OnMarketPurchaseCancelled?.Invoke(item); }
		internal static void UnexpectedStoreError(int errorCode) { OnUnexpectedStoreError?.Invoke(errorCode); }
	}

	/// <summary>The store itself: holds the game's goods once initialized.</summary>
	public static class SoomlaStore
	{
		internal static readonly Dictionary<string, VirtualGood> Goods = new Dictionary<string, VirtualGood>();

		public static bool Initialized { get; private set; }

		public static bool Initialize(IStoreAssets storeAssets)
		{
			Goods.Clear();
			foreach (var good in storeAssets.GetGoods())
				Goods[good.ItemId] = good;
			Initialized = true;
			Debug.Log("[Store stand-in] initialized with " + Goods.Count + " goods (version " + storeAssets.GetVersion() + ")");
			StoreEvents.SoomlaStoreInitialized();
			return true;
		}

		/// <summary>Starts the market billing service: the stand-in reports billing as supported.</summary>
		public static void StartIabServiceInBg()
		{
			StoreEvents.BillingSupported();
		}
	}

	/// <summary>Balances and purchases of the store's items.</summary>
	public static class StoreInventory
	{
		/// <summary>Item error code raised through OnUnexpectedStoreError when the item id is unknown.</summary>
		private const int ItemNotFoundError = 1;

		private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>FOR TESTS ONLY: sets the balance of an item as if it had been bought. Nothing in the game
		/// or the example calls it; the stand-in itself never pays.</summary>
		public static void SetBalanceForTests(string itemId, int balance)
		{
			balances[itemId] = balance;
		}

		/// <summary>How many of the item the player owns: 0 unless a test has set it.</summary>
		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		/// <summary>Starts a market purchase of the item. The stand-in takes no payment: the purchase is started
		/// and then cancelled, so the item is never delivered.</summary>
		public static void BuyItem(string itemId, string payload)
		{
			VirtualGood good;
			if (!SoomlaStore.Goods.TryGetValue(itemId, out good))
			{
				Debug.Log("[Store stand-in] unknown item " + itemId);
				StoreEvents.UnexpectedStoreError(ItemNotFoundError);
				return;
			}
			StoreEvents.MarketPurchaseStarted(good);
			Debug.Log("[Store stand-in] purchase of " + itemId + " (" + payload + ") cancelled: no payment here");
			StoreEvents.MarketPurchaseCancelled(good);
		}
	}
}
