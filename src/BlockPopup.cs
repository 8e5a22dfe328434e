/*
 * Drives a popup with two buttons. One opens the device mail client with a support message built
 * from player and device details; the other ends the running process. Start builds a spaced, cut
 * copy of the player id in a local.
 */
using UnityEngine;
using System.Diagnostics;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SocialPlatforms.GameCenter;

public class BlockPopup : MonoBehaviour
{
    // Use this for initialization
    void Start( )
    {

        string gAccount = (string)CSingleton<PlayerData>.Instance.id;
        gAccount = gAccount.Insert(5, " ");

        gAccount = gAccount.Substring(0, 11);
    }

    public void OnClickCenterBtn()
    {
        string gAccount = string.Empty;
        gAccount = (string)CSingleton<PlayerData>.Instance.id;
        string platform = string.Empty;
        platform = "Android";
        string contactAddress = "support@studio.example";
        // Title and body go through EscapeURL, so spaces become %20; mailto links do not treat +
        // as a space.
        string title = EscapeURL(CSingleton<StringManager>.Instance.GetString("str_custom_title"));
        // The body starts with the same localized title string, then one line each for id, alias,
        // game version, platform, OS, device model and language.
        string body = EscapeURL(CSingleton<StringManager>.Instance.GetString( "str_custom_title" )
                        + "\n\nID: " + (string)CSingleton<PlayerData>.Instance.id
                        + "\nGoogle Alias: " + gAccount
                        + "\nVersion: " + (string)CSingleton<PlayerData>.Instance.m_GameVersion
                        + "\nPlatform: " + platform
                        + "\n\nAndroid 버전: " + SystemInfo.operatingSystem
                        + "\n" + CSingleton<StringManager>.Instance.GetString( "str_custom_device_model" ) + ": " + SystemInfo.deviceModel
                        + "\n" + CSingleton<StringManager>.Instance.GetString( "str_custom_device_language" ) + ": " + Localization.language.ToString()
                        + "\n\n");

        Application.OpenURL("mailto:" + contactAddress + "?subject=" + title + "&body=" + body);
    }
    public void OnClickExitBtn()
    {
        // Kill ends the process at once, without going through Application.Quit.
        Process.GetCurrentProcess().Kill();
    }
    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }
}
