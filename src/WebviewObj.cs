// Stand-in for the device web view that opens the web checkout page: prints the address (Application.OpenURL) and opens nothing; when the view is done (at once), the paid credits are collected.
public class WebviewObj : CSingleton<WebviewObj>
{
	public void StartWebView(string url)
	{
		UnityEngine.Application.OpenURL(url);
		InAppPurchaser.Instance.ReceiveCredit();
	}
}
