/*
 * Fills one accessory cell of a list view from the player's owned accessories of one category, or
 * blanks it when the cell index is past the owned count. SetData looks up the static accessory
 * record by set and accessory number, derives the level-scaled effect value and the extra relic
 * rate, and stores set number, accessory number and level. The two click handlers later pass those
 * stored values to callbacks from the list owner: one opens enchanting and one buys a slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AccessoryItemManager : MonoBehaviour 
{
	public UISprite 			m_IconImage;
	public UILabel 				m_LvLabel;
	public GameObject 			m_SetImage;
	public UILabel 				m_NameLabel;
	public UILabel 				m_CommentLabel;
	public UILabel 				m_AddedRateLabel;
	public UILabel 				m_EnchantLabel;

	public GameObject 			m_HavingSlot;
	public GameObject 			m_EmptySlot;

	public UIButton 			m_BuyBtn;

	private BoxCollider 		m_BoxCollider;

	private ObscuredInt 		m_SetNo 		= 0;
	private ObscuredInt 		m_AccNo 		= 0;
	private ObscuredInt 		m_Lv			= 0;

	/// <summary>
	/// Base extra relic rate per level, indexed by level minus one: level 1 gives 2 and level 5
	/// gives 40.
	/// </summary>
	private ObscuredInt[] 		m_AddedRelicRate = {2, 5, 10, 20, 40};

	private Action<ObscuredInt, ObscuredInt, ObscuredInt> 		m_EnchantCallback;
	private Action<ObscuredInt> 								m_SlotCallback;

	/// <summary>
	/// Called for each visible cell; idx is the cell index, and a cell whose idx is at or beyond
	/// node.Count shows as an empty slot. A null callback keeps whichever callback an earlier call
	/// stored.
	/// </summary>
	public void SetData(List<Dictionary<string, int>> node, ObscuredString type, ObscuredInt idx, ObscuredInt slot_cnt, Action<ObscuredInt, ObscuredInt, ObscuredInt> enchantCallback, Action<ObscuredInt> slotCallback)
	{
		m_BoxCollider = m_BuyBtn.GetComponent<BoxCollider>();
		if(enchantCallback != null)
		{
			m_EnchantCallback = enchantCallback;
		}
		if(slotCallback != null)
		{
			m_SlotCallback = slotCallback;
		}

		if(node.Count > idx)
		{
			m_HavingSlot.SetActive(true);
			m_EmptySlot.SetActive(false);
			SetVisible(true);
			ObscuredInt set_no = node[idx]["set_no"];
			// Maps the category letter to the accessory number: B gives 1, E 2, N 3, R 4, and any
			// other letter 5.
			ObscuredInt acc_no = StringManager.Instance.Compare(type, "B") ? 
				1 : (StringManager.Instance.Compare(type, "E") ? 
				2 : (StringManager.Instance.Compare(type, "N") ? 
				3 : (StringManager.Instance.Compare(type, "R") ? 4 : 5)));
			ObscuredInt lv = node[idx]["lv"];
			// Levels above 5 are shown and computed as 5, which also keeps the rate table index at
			// most 4.
			if(lv > 5)
			{
				lv = 5;
			}

			m_SetNo = set_no;
			m_AccNo = acc_no;
			m_Lv = lv;

			Accessary accessory = GameDataManager.GetAccessaryByAccNo(set_no, acc_no);

			m_IconImage.spriteName = StringManager.Instance.Concat(accessory.SET_NO.ToString(), "_", accessory.ACC_NO.ToString());
			m_IconImage.MakePixelPerfect();
			m_LvLabel.text = (int)lv >= 5 ? "#" : StringManager.Instance.Concat("LV.", lv.ToString());
			List<int> setList = GameDataManager.GetAccessorySet(m_SetNo);
			// The set mark shows only when the player owns at least five pieces of this set.
			m_SetImage.SetActive(setList.Count >= 5 ? true : false);
			m_NameLabel.text = StringManager.Instance.Concat(accessory.NAME, " ", accessory.PARTS);
			ObscuredString comment = accessory.ABILITY;
			float value = accessory.VALUES;
			// Scales the effect value by level: x1.1 at 2, x1.3 at 3, x1.6 at 4, x2 at 5, and
			// unchanged at 1, so a VALUES of 10 at level 4 shows 16.
			if((int)lv == 5)
			{
				value = value * 2;
			}
			else if((int)lv == 4)
			{
				value = value * 1.6f;
			}
			else if((int)lv == 3)
			{
				value = value * 1.3f;
			}
			else if((int)lv == 2)
			{
				value = value * 1.1f;
			}

			// Double underscores in the ability text become line breaks, and the scaled value
			// fills its format placeholder.
			m_CommentLabel.text = string.Format(comment.ToString().Replace("__", "\n"), value);

			// Example: level 3 gives 10, and a complete set doubles it to 20.
			ObscuredInt added_relic_rate = m_AddedRelicRate[lv - 1];
			if(setList.Count >= 5)
			{
				added_relic_rate = added_relic_rate * 2;
			}

			List<Dictionary<string, int>> userAccList = GameDataManager.GetUserAccessoryDataByType(accessory.ACC_NO);
			// Adds the owned count of this accessory type times the type's ability value 38, taken
			// as a percentage; with 4 owned and an ability value of 0.05 this adds 20, so 20
			// becomes 40.
			if(accessory.ACC_NO == 1)
			{
				added_relic_rate = added_relic_rate + (int)((float)userAccList.Count * CSingleton<AccAbility>.Instance.Get_Ability("K", 38) * 100);
			}
			else if(accessory.ACC_NO == 2)
			{
				added_relic_rate = added_relic_rate + (int)((float)userAccList.Count * CSingleton<AccAbility>.Instance.Get_Ability("S", 38) * 100);
			}
			else if(accessory.ACC_NO == 3)
			{
				added_relic_rate = added_relic_rate + (int)((float)userAccList.Count * CSingleton<AccAbility>.Instance.Get_Ability("A", 38) * 100);
			}
			else if(accessory.ACC_NO == 4)
			{
				added_relic_rate = added_relic_rate + (int)((float)userAccList.Count * CSingleton<AccAbility>.Instance.Get_Ability("W", 38) * 100);
			}
			else if(accessory.ACC_NO == 5)
			{
				added_relic_rate = added_relic_rate + (int)((float)userAccList.Count * CSingleton<AccAbility>.Instance.Get_Ability("D", 38) * 100);
			}

			m_AddedRateLabel.text = StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_added_relic_rate"), (int)added_relic_rate));
			m_EnchantLabel.gameObject.SetActive(true);
			m_EnchantLabel.text = (int)lv >= 5 ? "MAX" : StringManager.Instance.GetString("str_accessary_label_enchant");

			// Max-level cells turn off the buy button's collider so they take no clicks.
			if((int)lv >= 5)
			{
				m_BoxCollider.enabled = false;
			}
			else
			{
				m_BoxCollider.enabled = true;
			}
		}
		else
		{
			m_HavingSlot.SetActive(false);
			m_EmptySlot.SetActive(true);
			m_SetImage.SetActive(false);
			SetVisible(false);
			m_SetNo = 0;
			m_AccNo = 0;
			m_BoxCollider.enabled = false;
		}
	}

	private void SetVisible(bool visible)
	{
		m_IconImage.gameObject.SetActive(visible);
		m_LvLabel.gameObject.SetActive(visible);
		m_NameLabel.gameObject.SetActive(visible);
		m_CommentLabel.gameObject.SetActive(visible);
		m_AddedRateLabel.gameObject.SetActive(visible);
		m_EnchantLabel.gameObject.SetActive(visible);
	}

	public void OnClickEnchantBtn()
	{
		// Fires only for a filled cell and passes the clamped level.
		if(m_SetNo > 0 && m_AccNo > 0 && m_EnchantCallback != null)
		{
			m_EnchantCallback(m_SetNo, m_AccNo, m_Lv);
		}
	}

	public void OnClickPlusSlotBtn()
	{
		// An empty cell passes accessory number 0 here.
		if(m_SlotCallback != null)
		{
			m_SlotCallback(m_AccNo);
		}
	}
}
