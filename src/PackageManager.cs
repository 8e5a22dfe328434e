/*
 * Feeds a recycling list view with the shop's pack type codes and turns a tapped row into a
 * confirmed store purchase. OnEnable builds the code list and hooks the view's item and count
 * delegates, and OnDisable clears both so the next enable starts from scratch. A tap stores the
 * row index in Callback, and OnFinishedPurchase later uses it to drop a bought one-time row.
 * Tournament purchases only reset the view and keep their rows.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;



public class PackageManager : MonoBehaviour
{
    static PackageManager instance = null;
    public CUIListView m_ListView;
    List<int> m_List = new List<int>();
    List<ObscuredString> m_TypeList = new List<ObscuredString>();
    /// <summary>
    /// Row index of the pack waiting for a purchase result; -1 means none is pending.
    /// </summary>
    ObscuredInt m_PurchasedIdx = -1;


    public static PackageManager Instance
    {
        get
        {
            return instance;
        }
    }
    UIPanel m_Scroll;
    public GameObject[] m_GrowUpPack;
    public GameObject m_Scrollview;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_Scroll = m_ListView.m_scItemList.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Each Insert(0, …) puts the code ahead of the ones already there, so the final order is D, H,
    /// BI, LP, MP, HP, LT, MT, HT. D, H and BI are left out once their purchase flag reaches 1.
    /// </summary>
    void OnEnable()
    {
        m_TypeList.Insert(0, "HT");
        m_TypeList.Insert(0, "MT");
        m_TypeList.Insert(0, "LT");
        m_TypeList.Insert(0, "HP");
        m_TypeList.Insert(0, "MP");
        m_TypeList.Insert(0, "LP");
        if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag2 < 1)
            m_TypeList.Insert(0, "BI");
        // This call sits before the two reads of m_OncePackagePurchaseFlag below, and that order
        // is kept.
        GameDataManager.GetShopOncePackage();
        if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[1] < 1)
            m_TypeList.Insert(0, "H");
        if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[0] < 1)
            m_TypeList.Insert(0, "D");

        for (int i = 0; i < m_TypeList.Count; i++)
        {
            m_List.Add(i);
        }

        // The += here pairs with the null assignments in OnDisable, so re-enabling attaches each
        // handler only once.
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.Init();
    }

    void OnDisable()
    {
        m_ListView.Reset();

        // Clearing the list here is what stops the next OnEnable from adding a second copy of
        // every code.
        if (m_TypeList.Count > 0)
            m_TypeList.Clear();

        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;
    }

    int OnGetItemCount()
    {
        return m_TypeList.Count;
    }

    /// <summary>
    /// Chooses one of two scroll layouts. If either grow-up pack is visible, the clip area is 250
    /// high and its parent moves down 65. Otherwise it is 370 high with the parent at the origin.
    /// </summary>
    public void Set_PanelSize()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (m_GrowUpPack[0].activeSelf || m_GrowUpPack[1].activeSelf)
        {
            m_Scrollview.GetComponent<UIPanel>().SetRect(0, 0, 720f, 250f);
            m_Scrollview.transform.parent.gameObject.transform.localPosition = new Vector3(0f, -65f, 0f);
            m_Scrollview.GetComponent<UIPanel>().clipOffset = new Vector2(0, 2f);
            m_Scrollview.transform.localPosition = new Vector2(0, -432f);
        }
        else
        {
            m_Scrollview.GetComponent<UIPanel>().SetRect(0, 0, 720f, 370f);
            m_Scrollview.transform.parent.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_Scrollview.GetComponent<UIPanel>().clipOffset = new Vector2(0, 2f);
            m_Scrollview.transform.localPosition = new Vector2(0, -432f);
        }
    }

    void OnUpdateItem(int idx, GameObject obj)
    {
        PackageCellManager cell = obj.GetComponent<PackageCellManager>();
        // The row index goes to the cell, so Callback gets back the position that
        // OnFinishedPurchase will remove.
        cell.SetData(m_TypeList[idx], idx, Callback);
    }

    /// <summary>
    /// Remembers the row and asks for confirmation. Only the yes action starts a purchase, chosen
    /// by the type code; no and close just hide the popup.
    /// </summary>
    void Callback(ObscuredString type, ObscuredInt idx)
    {
        m_PurchasedIdx = idx;

        IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_purchase"), () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
            SoundGM.Instance.CallSound_1();

            if (CSingleton<StringManager>.Instance.Compare(type, "D"))
            {
                InAppPurchaser.Instance.PurchaseOnPackageDia();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "H"))
            {
                InAppPurchaser.Instance.PurchaseOnPackageHonor();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "BI"))
            {
                InAppPurchaser.Instance.PurchaseOnPackageItem();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "LP"))
            {
                InAppPurchaser.Instance.PurchaseOnEventPackageLow();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "MP"))
            {
                InAppPurchaser.Instance.PurchaseOnEventPackageMiddle();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "HP"))
            {
                InAppPurchaser.Instance.PurchaseOnEventPackageHigh();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "LT"))
            {
                // The three tournament codes share one purchase method, which receives the code
                // itself.
                InAppPurchaser.Instance.PurchaseOnTournamentPackage(type);
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "MT"))
            {
                InAppPurchaser.Instance.PurchaseOnTournamentPackage(type);
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "HT"))
            {
                InAppPurchaser.Instance.PurchaseOnTournamentPackage(type);
            }
        }, () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
        },
        null,
        () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
        });
    }

    /// <summary>
    /// Tournament packs stay listed, so only the view is reset. Other packs are removed by the
    /// remembered index: buying H at row 1 of D, H, BI… shifts BI up to row 1. The sentinel then
    /// goes back to -1 so a repeated call removes nothing.
    /// </summary>
    public void OnFinishedPurchase(ObscuredBool tournament)
    {
        if (instance == null)
        {
            instance = this;
        }

        if (tournament)
        {
            m_ListView.Reset();
            m_PurchasedIdx = -1;
        }
        else if (m_PurchasedIdx > -1)
        {
            if (m_PurchasedIdx < m_TypeList.Count)
                m_TypeList.RemoveAt(m_PurchasedIdx);
            m_ListView.Reset();
            m_PurchasedIdx = -1;
        }
    }

    public void OnFinishedPackageShop()
    {
        m_ListView.Refresh();
    }
}
