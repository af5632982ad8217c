// Google Play 課金プラグインの代役: 支払いはできない。購入は断られる。
// テスト自身の呼び出し(paying)だけが支払い済みの答えにできる。結果はイベントで返る。
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class GoogleIAB
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> consumePurchaseSucceededEvent;

	internal static bool paying;
	private static readonly List<string> owned = new List<string>();

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
	}

	/// <summary>
	/// No store is contacted in this stub: unless paying is set, every purchase raises
	/// purchaseFailedEvent.
	/// </summary>
	public static void purchaseProduct(string sku)
	{
		if (!paying)
		{
			purchaseFailedEvent?.Invoke("購入できませんでした(" + sku + ")");
			return;
		}
		owned.Add(sku);
		purchaseSucceededEvent?.Invoke(sku);
	}

	public static void consumeProduct(string sku)
	{
		if (owned.Remove(sku)) consumePurchaseSucceededEvent?.Invoke(sku);
	}

	public static void unbindService()
	{
		Debug.Log("GoogleIAB.unbindService");
	}
}
