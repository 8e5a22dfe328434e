// Stand-in for the device web view that opens the web checkout page: prints the address (Application.OpenURL) and opens nothing.
public class WebviewObj : CSingleton<WebviewObj>
{
	public void StartWebView(string url)
	{
		UnityEngine.Application.OpenURL(url);
	}
}
