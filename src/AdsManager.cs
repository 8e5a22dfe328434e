/*
 * Hosts the ad list. The first enable registers the list view handlers and initialises it with
 * three rows; later enables only reset the list. Each row's callback goes through LinkManager's
 * app-link and version calls, and then asks AdvertisementManager to show that row's ad. Every ad
 * completion calls Reset to refresh the ad buttons and the list. Other components reach the panel
 * through the static Instance.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set true on the first OnEnable. It guards Initialize so the handlers are subscribed once,
    /// and it gates Reset.
    /// </summary>
    public ObscuredBool m_ActiveObj = false;

    public CUIListView m_ListView;

    private static AdsManager m_Instance = null;
    public static AdsManager Instance { get { return m_Instance; } }

    private ObscuredInt CELL_CNT = 3;

    private void Awake()
    {
        // Only the first instance to wake becomes Instance; a later one keeps running but is not
        // reachable through it.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    private void OnEnable()
    {
        SoundGM.Instance.CallSound_1();
        
        IdleGameManager.Instance.CheckAdsBtnState();

        // Checked before the flag is set, so the first enable initialises without a reset.
        if (m_ActiveObj)
        {
            m_ListView.Reset();
        }   

        if (!m_ActiveObj)
        {
            m_ActiveObj = true;
            Initialize();
        }
    }

    private void Initialize()
    {
        // Subscribed once only, because Initialize runs only while m_ActiveObj is false.
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += delegate
        {
            return CELL_CNT;
        };

        m_ListView.Init();
    }

    private void OnUpdateItem(int idx, GameObject obj)
    {
        AdsCellManager cell = obj.GetComponent<AdsCellManager>();

        cell.SetData(idx, delegate(ObscuredInt index)
        {
            CSingleton<LinkManager>.Instance.LinkToApp(delegate (ObscuredString link)
            {
                Application.OpenURL(link);
            }, IdleGameManager.Instance.cpopup);

            CSingleton<LinkManager>.Instance.LinkToVersion(delegate (WWW N)
            {
                // The ad is chosen inside the version callback, so no ad is requested unless
                // LinkToVersion calls back. The row index is captured from the cell's callback
                // argument.
                switch (index)
                {
                    case 0:
                        CSingleton<AdvertisementManager>.Instance.ShowDiaAds(delegate 
                        { 
                            Reset();
                        });
                        break;
                    case 1:
                        CSingleton<AdvertisementManager>.Instance.ShowHonorAds(delegate
                        {
                            Reset();
                        });
                        break;
                    case 2:
                        CSingleton<AdvertisementManager>.Instance.ShowItemAds(delegate
                        {
                            Reset();
                        });
                        break;
                    default:
                        break;
                }   
            }, IdleGameManager.Instance.cpopup);
        });
    }

    public void Reset()
    {
        // Does nothing before the first enable, because the list view has not been initialised
        // then.
        if (m_ActiveObj)
        {
            IdleGameManager.Instance.CheckAdsBtnState();
            if (m_ListView != null)
            {
                m_ListView.Reset();
            }
        }
    }
}
