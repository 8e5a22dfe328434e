/*
 * Runs the loading scene: it shows a spinner, a randomly chosen title background and a
 * language-specific logo, initialises the TGSDK ad SDK, then chains server time, a version check
 * and player-data restore before loading TempScene. Control moves through callbacks:
 * ServerSource.GetTime calls VersionCheck, LinkToVersion hands the response to Version, and only a
 * passing version reaches VersionCheckPass, GetData and the delayed scene load. The shared
 * m_PopupManager, created in Start, is passed to each server call and reused for the maintenance
 * and update popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;


public class LoadingManager : MonoBehaviour
{
	[SerializeField]private UI2DSprite m_MainTitleImage;
    [SerializeField]private UI2DSprite m_LogoImage;
    private CPopup m_PopupManager = null;
   
    void Awake()
    {
        NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefab/Common/loading_spin") as GameObject);
        GameDataManager.SetLanguage(null);
    }
    
    private void Start()
    {
        // Random.Range with int arguments excludes the maximum, so the index is 1, 2 or 3 and
        // picks bg1 to bg3; the value is stored on DataManager.
        CSingleton<DataManager>.Instance.m_RandomlyMainImageIdx = UnityEngine.Random.Range(1, 4);
        m_MainTitleImage.sprite2D = Resources.Load("Image/Title/bg" + CSingleton<DataManager>.Instance.m_RandomlyMainImageIdx.ToString(), typeof(Sprite)) as Sprite;
        m_MainTitleImage.width = 720;
        m_MainTitleImage.height = 1440;

        var NowLanguage = Localization.language;
        // For these languages the logo loaded is title_English; any other value of
        // Localization.language goes straight into the resource path.
        if(CSingleton<StringManager>.Instance.Compare(NowLanguage, "French") ||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "German") ||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Indonesian") ||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Italian") ||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Portuguese") ||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Russian")||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Spanish")||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Thai")||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Turkish")||
           CSingleton<StringManager>.Instance.Compare(NowLanguage, "Vietnamese"))
        {
            NowLanguage = "English";
        }
        m_LogoImage.sprite2D = Resources.Load("Image/" + "title_" + NowLanguage, typeof(Sprite)) as Sprite;
        m_LogoImage.MakePixelPerfect();
        m_LogoImage.transform.localScale = new Vector3(1.2f, 1.2f, 0);
        // The popup is created once here and handed to every later server call and popup in this
        // class, so Start must run before VersionCheck.
        GameObject popupObj = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefab/Common/Popup") as GameObject);
        m_PopupManager = popupObj.GetComponent<CPopup>();
        m_PopupManager.SetWidget(572, 379);
        DisableSystemUI.DisableNavUI();
        Together.TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");
        Together.TGSDK.PreloadAd();
        // The version check waits for the server time request to complete; if that callback never
        // fires, the scene stays on the loading screen.
        CSingleton<ServerSource>.Instance.GetTime(() =>
                                                  {
                                                  	VersionCheck();
                                                  }, m_PopupManager);
        
    }
  
    void VersionCheck()
    {
     
        CSingleton<LinkManager>.Instance.LinkToVersion((www) =>
                                                       {
                                                       	Version(www);
                                                       }, m_PopupManager);
    }
    #region 버전
    /// <summary>
    /// Reads the integer version field from the server JSON and compares it with
    /// PlayerData.AppVersion; a null response does nothing. Because the &lt;= test runs first, the
    /// 9999 branch is reached only when the app version is below 9999. E.g. server 12 with app 12
    /// passes, server 13 with app 12 shows the update popup.
    /// </summary>
    void Version(WWW www)
    {
        if (null != www)
        {
            var json = JSON.Parse(www.text);
            int serverVersion = json["version"].AsInt;
            
            if (serverVersion <= (int)CSingleton<PlayerData>.Instance.AppVersion)
            {
                VersionCheckPass();
            }
            else if (serverVersion == 9999)
            {
                // Any popup already open is hidden so this notice replaces it.
                if (m_PopupManager._isActive)
                {
                    m_PopupManager.Hide();
                }
                // Only the third button label is filled for this CONFIRM popup; both callbacks
                // given to Init hide it and quit the app.
                m_PopupManager.SetBtnLabel("", "", CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
                m_PopupManager.Init(CPopup.TYPE.CONFIRM,
                                    CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                    CSingleton<StringManager>.Instance.GetString("popup_msg_system_check"),
                                    null,
                                    null,
                                    () =>
                                    {
                m_PopupManager.Hide();
                Application.Quit();

            },
                                    () =>
                                    {
                m_PopupManager.Hide();
                Application.Quit();
            });
            }

            else
            {
                if (m_PopupManager._isActive)
                {
                    m_PopupManager.Hide();
                }
                // Of the callbacks passed to Init, the first opens the link fetched through
                // LinkToApp, the second and fourth hide the popup and quit, and the third is null.
                m_PopupManager.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"), CSingleton<StringManager>.Instance.GetString("popup_btn_exit"), "");
                m_PopupManager.Init(CPopup.TYPE.SELECT,
                                    CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                    CSingleton<StringManager>.Instance.GetString("popup_msg_update"),
                                    () =>
                                    {
                m_PopupManager.Hide();
                CSingleton<LinkManager>.Instance.LinkToApp((link) =>
                                                           {
                    Application.OpenURL(link);
                }, m_PopupManager);
            },
                                    () =>
                                    {
                m_PopupManager.Hide();
                Application.Quit();
            },
                                    null,
                                    () =>
                                    {
                m_PopupManager.Hide();
                Application.Quit();
            });
            }
        }
    }
    /// <summary>
    /// Restores the saved player id from ObscuredPrefs; when the stored value matches the empty
    /// default, the device's unique identifier is used instead. Either way GetData follows.
    /// </summary>
    void VersionCheckPass()
    {
        var ID = ObscuredPrefs.GetString("id", "");
        if (CSingleton<StringManager>.Instance.Compare(ID, ""))
        {
            CSingleton<PlayerData>.Instance.id = SystemInfo.deviceUniqueIdentifier;
            GetData();
        }
        else
        {
            CSingleton<PlayerData>.Instance.id = ID;
            GetData();
        }
    }


    /// <summary>
    /// Marks PlayerData as set up and copies each equipment slot from ObscuredPrefs, with keys
    /// built by StringManager.Concat from a prefix and the slot index. The loop length comes from
    /// NowArmorIdx, so NowArmorFlag, NowSwordIdx and NowSwordFlag must be at least as long.
    /// </summary>
    void GetData()
    {

        CSingleton<PlayerData>.Instance.Setup = true;
        for (int i = 0; i < CSingleton<PlayerData>.Instance.NowArmorIdx.Length; i++)
        {
            CSingleton<PlayerData>.Instance.NowArmorIdx[i] = ObscuredPrefs.GetInt(CSingleton<StringManager>.Instance.Concat("NowArmorIdx", i.ToString()));
            CSingleton<PlayerData>.Instance.NowArmorFlag[i] = ObscuredPrefs.GetBool(CSingleton<StringManager>.Instance.Concat("NowArmorFlag", i.ToString()));
            CSingleton<PlayerData>.Instance.NowSwordIdx[i] = ObscuredPrefs.GetInt(CSingleton<StringManager>.Instance.Concat("NowSwordIdx", i.ToString()));
            CSingleton<PlayerData>.Instance.NowSwordFlag[i] = ObscuredPrefs.GetBool(CSingleton<StringManager>.Instance.Concat("NowSwordFlag", i.ToString()));
        }
        StartCoroutine(GetResources());
    }
    /// <summary>
    /// Loads TempScene after a half-second delay, started as a coroutine from GetData.
    /// </summary>
    private IEnumerator GetResources()
    {
        yield return new WaitForSeconds(0.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("TempScene");
    }

    #endregion
}
