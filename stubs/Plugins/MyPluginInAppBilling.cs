// Stand-in for the store's in-app billing plug-in: opens no store, answers unpaid; only a test's
// own TestPurchase call reports a purchase, by SendMessage("ON_PURCHASE_MSG", token).
using UnityEngine;

public class MyPluginInAppBilling : MonoBehaviour
{
	public static MyPluginInAppBilling P;

	public string lastOpenedPage;

	private void Awake()
	{
		P = this;
	}

	public void OpenCommentApp()
	{
		Open("store: comment page of this app");
	}

	public void OpenOtherApp()
	{
		Open("store: other apps of this developer");
	}

	private void Open(string page)
	{
		lastOpenedPage = page;
		Debug.Log("Billing: open " + page);
	}

	public void ConsumePurchases()
	{
		Debug.Log("Billing: no purchase found (unpaid)");
	}

	public void TestPurchase(string token)
	{
		gameObject.SendMessage("ON_PURCHASE_MSG", token);
	}
}
