/*
 * Displays one sword costume row in the shop and passes purchase requests back to its list owner.
 * SetData tests the costume's BIT_NO against PlayerData's five CSword masks, one per class. The
 * result picks an ownership flag of 1 (all), 2 (some) or 3 (none), the matching price, and which
 * of the have and not-have objects is active. While no purchase is under way, the buy button
 * forwards NO, flag and price through the stored callback. The detail button opens
 * CostumeDetailManager with type "S".
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CostumeSwordCellManager : MonoBehaviour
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
    /// Arguments are the costume NO, the ownership flag and the price, in that order.
    /// </summary>
    private Action<ObscuredInt, ObscuredInt, ObscuredInt> m_Action;

    private BoxCollider m_Collider;

    public void SetData(List<Costume> list, int idx, Action<ObscuredInt, ObscuredInt, ObscuredInt> act, ObscuredString type)
    {
        // Passing null leaves any earlier callback in place.
        if (act != null) 
            m_Action = act;
        
        m_Type = type;
        m_Index = idx;
        m_List = list;
        m_Collider = m_BuyBtn.GetComponent<BoxCollider>();

        m_NameLabel.text = list[idx].NAME;
        m_AbilityLabel.text = list[idx].ABILITY;

        ObscuredInt k = PlayerData.Instance.CSwordK & list[idx].BIT_NO;
        ObscuredInt s = PlayerData.Instance.CSwordS & list[idx].BIT_NO;
        ObscuredInt a = PlayerData.Instance.CSwordA & list[idx].BIT_NO;
        ObscuredInt w = PlayerData.Instance.CSwordW & list[idx].BIT_NO;
        ObscuredInt d = PlayerData.Instance.CSwordD & list[idx].BIT_NO;

        // All five classes own it, so the buy collider is switched off.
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

            // The price text is split on '/' and index 1 is read, so the text needs a slash.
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

            // A price part of 1000 gives 200 per class, so three missing classes make the row
            // charge 600.
            p *= c;

            m_Price = p;
            m_PriceLabel.text = StringManager.Instance.AddComma(p);
        }

        m_IconSprite.atlas = StringManager.Instance.Compare(type, "S") ? DataManager.Instance.m_ShopSwordAtlas : DataManager.Instance.m_ShopArmorAtlas;
        m_IconSprite.spriteName = list[idx].STAND;
        m_IconSprite.MakePixelPerfect();

        // Swords are drawn at 0.55 here, slightly larger than the 0.5 the armor row uses for "S".
        m_IconSprite.transform.localScale = StringManager.Instance.Compare(type, "S") ? new Vector3(0.55f, 0.55f, 0) : new Vector3(0.8f, 0.8f, 0);
    }

    public void OnClickDetailBtn()
    {
        SoundGM.Instance.CallSound_1();

        // Rows 0 and 1 pass false to the detail view, and later rows pass true.
        if (m_Index < 2)
        {
            CostumeDetailManager.Instance.SetCostume("S", m_List[m_Index].NO, false);    
        }
        else
        {
            CostumeDetailManager.Instance.SetCostume("S", m_List[m_Index].NO, true);
        }
    }

    public void OnClickBuyBtn()
    {
        // A set m_CostumeBuyFlag means a purchase is already open, so the click is dropped.
        if (DataManager.Instance.m_CostumeBuyFlag)
            return;
        
        SoundGM.Instance.CallSound_1();

        if (m_Action != null)
            m_Action(m_List[m_Index].NO, m_OwnFlag, m_Price);
    }

    /// <summary>
    /// Returns the number of classes without the costume, 0 through 5; in the flag-2 case this is 1
    /// to 4.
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
