/*
 * Shows one costume row in the shop list and reports its buy request to the list's owner. SetData
 * tests the costume's BIT_NO against five per-class ownership masks in PlayerData. From that it
 * picks an ownership flag, a price, and whether the owned or not-owned view is shown. The buy
 * button sends the costume NO, that flag and the price through the callback given to SetData. The
 * detail button opens CostumeDetailManager with type "A".
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CostumeArmorCellManager : MonoBehaviour
{
    public UILabel m_NameLabel;
    public UILabel m_AbilityLabel;
    public UILabel m_PriceLabel;
    public UISprite m_IconSprite;
    public GameObject m_HaveObj;
    public GameObject m_NotHaveObj;
    public UIButton m_BuyBtn;

    private ObscuredInt m_Index = 0;
    private ObscuredString m_Type = string.Empty;
    private ObscuredInt m_OwnFlag = 0;
    private ObscuredInt m_Price = 0;
    private List<Costume> m_List = new List<Costume>();
    /// <summary>
    /// Receives the costume NO, the ownership flag (1 all classes own it, 2 some do, 3 none do) and
    /// the price.
    /// </summary>
    private Action<ObscuredInt, ObscuredInt, ObscuredInt> m_Action;

    private BoxCollider m_Collider;

    public void SetData(List<Costume> list, int idx, Action<ObscuredInt, ObscuredInt, ObscuredInt> act, ObscuredString type)
    {
        // A null act keeps the callback from an earlier SetData call, so a reused row still
        // reports clicks.
        if (act != null) 
            m_Action = act;
        
        m_Type = type;
        m_Index = idx;
        m_List = list;
        m_Collider = m_BuyBtn.GetComponent<BoxCollider>();

        m_NameLabel.text = list[idx].NAME;
        m_AbilityLabel.text = list[idx].ABILITY;

        // Each result is nonzero only when that class's mask has the costume's bit set.
        ObscuredInt k = PlayerData.Instance.CostumeK & list[idx].BIT_NO;
        ObscuredInt s = PlayerData.Instance.CostumeS & list[idx].BIT_NO;
        ObscuredInt a = PlayerData.Instance.CostumeA & list[idx].BIT_NO;
        ObscuredInt w = PlayerData.Instance.CostumeW & list[idx].BIT_NO;
        ObscuredInt d = PlayerData.Instance.CostumeD & list[idx].BIT_NO;

        // Every class owns it, so the buy collider is disabled and the row cannot be bought.
        if (k > 0 && s > 0 && a > 0 && w > 0 && d > 0)
        {
            m_OwnFlag = 1;
            m_HaveObj.SetActive(true);
            m_NotHaveObj.SetActive(false);
            m_Collider.enabled = false;
        }
        else if (k < 1 && s < 1 && a < 1 && w < 1 && d < 1)
        {
            m_OwnFlag = 3;
            m_HaveObj.SetActive(false);
            m_NotHaveObj.SetActive(true);
            m_Collider.enabled = true;

            // PRICE text is split on '/' and only index 1 is read, so it must hold a slash.
            string[] price = list[idx].PRICE.ToString().Split('/');
            m_Price = StringManager.Instance.StringToInteger(price[1]);
            m_PriceLabel.text = StringManager.Instance.AddComma(StringManager.Instance.StringToInteger(price[1]));
        }
        else if (k < 1 || s < 1 || a < 1 || w < 1 || d < 1)
        {
            m_OwnFlag = 2;
            m_HaveObj.SetActive(false);
            m_NotHaveObj.SetActive(true);
            m_Collider.enabled = true;

            string[] price = list[idx].PRICE.ToString().Split('/');
            ObscuredInt p = StringManager.Instance.StringToInteger(price[1]);

            //1개를 구매할때 가격이 있기때문에 남은 개수를 알기위해 5로 나눠준다
            p /= 5;

            //배경 안입은거 카운트
            ObscuredInt c = SetEmptyCostume(k, s, a, w, d);

            // A price part of 500 gives 100 per class, and two missing classes make the charge
            // 200.
            p *= c;

            m_Price = p;
            m_PriceLabel.text = StringManager.Instance.AddComma(p);
        }

        m_IconSprite.atlas = StringManager.Instance.Compare(type, "S") ? DataManager.Instance.m_ShopSwordAtlas : DataManager.Instance.m_ShopArmorAtlas;
        m_IconSprite.spriteName = list[idx].STAND;
        m_IconSprite.MakePixelPerfect();

        m_IconSprite.transform.localScale = StringManager.Instance.Compare(type, "S") ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.8f, 0.8f, 0);
    }

    public void OnClickDetailBtn()
    {
        SoundGM.Instance.CallSound_1();

        // The row index, not the costume NO, decides the detail flag: rows 0 and 1 pass false.
        if (m_Index < 2)
        {
            CostumeDetailManager.Instance.SetCostume("A", m_List[m_Index].NO, false);    
        }
        else
        {
            CostumeDetailManager.Instance.SetCostume("A", m_List[m_Index].NO, true);
        }
    }

    public void OnClickBuyBtn()
    {
        // While a purchase is under way, every buy click is ignored.
        if (DataManager.Instance.m_CostumeBuyFlag)
            return;
        
        SoundGM.Instance.CallSound_1();

        if (m_Action != null)
            m_Action(m_List[m_Index].NO, m_OwnFlag, m_Price);
    }

    /// <summary>
    /// Returns how many of the five masked results are zero, from 0 to 5.
    /// </summary>
    private ObscuredInt SetEmptyCostume(ObscuredInt k_bit, ObscuredInt s_bit, ObscuredInt a_bit, ObscuredInt w_bit, ObscuredInt d_bit)
    {
        ObscuredInt empty = 0;

        if (k_bit < 1)
            empty += 1;

        if (s_bit < 1)
            empty += 1;

        if (a_bit < 1)
            empty += 1;

        if (w_bit < 1)
            empty += 1;

        if (d_bit < 1)
            empty += 1;

        return empty;
    }
}
