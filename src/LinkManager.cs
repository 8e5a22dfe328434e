using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LinkManager : CSingleton<LinkManager>
{
    public void LinkToApp(System.Action<ObscuredString> callback = null, CPopup popup = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("platform", "taptap");
        CSingleton<CNetworkManager>.Instance.POST("http://games.example/app_link.php", form, (www) =>
        {
            // The callback fires only on success; after a network error it is never called.
            if (www != null && www.error == null)
            {
                JSONNode json = JSON.Parse(www.text);
                // The plain string converts implicitly to ObscuredString for the callback.
                string link = json["link"].Value;
                if (callback != null)
                    callback(link);
            }
        }, popup, false, true);
    }

    public void LinkToVersion(System.Action<WWW> callback = null, CPopup popup = null)
    {
        WWWForm form = new WWWForm();
        form.AddField("platform", "taptap");
        CSingleton<CNetworkManager>.Instance.POST("http://games.example/version/game_version.php", form, (www) =>
        {
            if (www != null && www.error == null)
            {
                // The raw response goes through unparsed; the caller reads the version data
                // itself.
                if (callback != null)
                    callback(www);
            }
        }, popup, false, true);
    }
}
