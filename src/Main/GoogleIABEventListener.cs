/*
 * Passes the billing plugin's events to the MenuMain on the same object. A purchase success calls
 * ConsumeShikiryokuItem, a consume success calls SuccessInApp, and a failure opens the error
 * window with the message.
 */
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	private MenuMain menuMain;

	void Start ()
	{
		menuMain = GetComponent<MenuMain>();
		GoogleIAB.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIAB.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
	}

	void OnDestroy ()
	{
		// The events are static, so the handlers are removed here or they would keep calling this
		// destroyed listener.
		GoogleIAB.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIAB.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIAB.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	}

	// 購入完了：指令書アイテムを消費する
	void purchaseSucceededEvent (string sku)
	{
		menuMain.ConsumeShikiryokuItem();
	}

	// 消費完了：指令書を回復する
	void consumePurchaseSucceededEvent (string sku)
	{
		menuMain.SuccessInApp();
	}

	// 購入失敗：エラーメッセージを表示する
	void purchaseFailedEvent (string error)
	{
		menuMain.pnlWindowCollider.SetActive(true);
		menuMain.errMsgWindow.SetActive(true);
		menuMain.errTextLabel.text = error;
	}
}
