// Opens the web checkout page (the device's browser).
public class WebviewObj : CSingleton<WebviewObj>
{
	public void StartWebView(string url)
	{
		UnityEngine.Application.OpenURL(url);
	}
}
