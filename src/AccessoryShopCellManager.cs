/*
 * Shows one shop entry: icon, name, effect text, set progress and a price lowered by the matching
 * accessory ability, with either a buy button or a completed mark. SetData stores the row index
 * and the accessory record, and OnClickBuyBtn passes both to the callback from the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Accessory shop cell manager.
/// </summary>
public class AccessoryShopCellManager : MonoBehaviour 
{
	public UISprite 		m_IconImage;					// 아이콘

	public GameObject 		m_SetObj;						// 세트 효과 보임 유무
	public UILabel 			m_NameLabel;					// 악세사리 이름
	public UILabel 			m_CommentLabel;					// 악세사리 효과
	public UILabel 			m_PriceLabel;					// 악세사리 가격

	public GameObject 		m_Buy;							// 구매 버튼
	public GameObject		m_Complete;						// 구매 완료 UI

	public GameObject 		m_FadeBlock;					// Fade 색상

	public UISprite[] 		m_SmallIcon;					// 하단 미니 아이콘

	private Action<Accessary, ObscuredInt> 		m_Action;
	private ObscuredInt 						m_Index = 0;	// 인덱스
	private Accessary 							m_Accessary = new Accessary();				// 해당 악세사리 값

	/// <summary>
	/// A null act keeps the callback stored by an earlier call.
	/// </summary>
	public void SetData(List<AccessoryShopStruct> list, ObscuredInt idx, Action<Accessary, ObscuredInt> act)
	{
		if(act != null)
		{
			m_Action = act;
		}

		AccessoryShopStruct struct_ = list[idx];
		m_Index = idx;
		ObscuredInt set_no = struct_.SET_NO;
		ObscuredInt acc_no = struct_.ACC_NO;

		m_IconImage.spriteName = StringManager.Instance.Concat(set_no.ToString(), "_", acc_no.ToString());
		m_IconImage.MakePixelPerfect();
		Accessary accessory = GameDataManager.GetAccessaryByAccNo(set_no, acc_no);
		m_Accessary = accessory;
		List<int> setList = GameDataManager.GetAccessorySet(set_no);
		// One small icon per piece of the set: white when the player owns that piece number and
		// black otherwise.
		for(ObscuredInt i = 0;i < m_SmallIcon.Length;i++)
		{
			m_SmallIcon[i].spriteName = StringManager.Instance.Concat(set_no.ToString(), "_", (i + 1).ToString());
			m_SmallIcon[i].MakePixelPerfect();
			m_SmallIcon[i].color = setList.Contains(i + 1) ? Color.white : Color.black;
		}
		m_SetObj.SetActive(setList.Count >= 5 ? true : false);
		m_NameLabel.text = StringManager.Instance.Concat(accessory.NAME, " ", accessory.PARTS);
		ObscuredString comment = accessory.ABILITY;
		ObscuredFloat value = accessory.VALUES;
		if(comment.ToString().Contains("__"))
		{
			m_CommentLabel.text = string.Format(comment.ToString().Replace("__", "\n"), value);
		}
		else
		{
			m_CommentLabel.text = string.Format(comment.ToString(), value);
		}

		ObscuredString str = string.Empty;
		if(acc_no == 1)
		{
			str = "K";
		}
		else if(acc_no == 2)
		{
			str = "S";
		}
		else if(acc_no == 3)
		{
			str = "A";
		}
		else if(acc_no == 4)
		{
			str = "W";
		}
		else if(acc_no == 5)
		{
			str = "D";
		}

		// Lowers the price by the ability 42 fraction for this accessory's letter and truncates
		// the result to int; a price of 1000 with 0.1 gives 900.
		accessory.PRICE = (int)accessory.PRICE - (int)((int)accessory.PRICE * (float)CSingleton<AccAbility>.Instance.Get_Ability(str, 42));
		m_PriceLabel.text = CSingleton<StringManager>.Instance.AddComma((int)accessory.PRICE);

		ObscuredInt buyFlag = struct_.BUY;
		// Any BUY above 0 shows the entry as bought, with the fade block over it and no buy
		// button.
		if(buyFlag > 0)
		{
			m_FadeBlock.SetActive(true);
			m_Buy.SetActive(false);
			m_Complete.SetActive(true);
		}
		else
		{
			m_FadeBlock.SetActive(false);
			m_Buy.SetActive(true);
			m_Complete.SetActive(false);
		}
	}

	public void OnClickBuyBtn()
	{
		if(m_Action != null)
		{
			m_Action(m_Accessary, m_Index);
		}
	}
}
