/*
 * Fills one shop package cell from a type code, a list index and a buy callback, and passes buy
 * and detail taps on. SetData first resets the detail button, hot icon and buy collider, then
 * picks one of three code groups. For each group it takes the first row of
 * DataManager.m_OncePackageDict whose "reward" value matches the code. That row supplies the name,
 * local price and icon, while the reward amounts and sprites come from this class. Two groups read
 * a three-slot purchase flag array and lock the buy button once bought. Because cells are reused,
 * each branch sets or hides every reward slot it uses, and the table is re-laid out at the end.
 * OnClickBuyBtn sends the saved code and index to the callback, and OnClickDetailBtn maps the code
 * to a details page.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class PackageCellManager : MonoBehaviour
{
	public UISprite m_IconSprite;
	public UILabel m_NameLabel;
	public UILabel m_PriceLabel;
	public UILabel m_BuyCommentLabel;
	
	public UISprite m_Reward1Sprite;
	public UISprite m_Reward2Sprite;
	public UISprite m_Reward3Sprite;
	
	public UILabel m_Reward1Label;
	public UILabel m_Reward2Label;
	public UILabel m_Reward3Label;
	
	public UIButton m_BuyBtn;
	public GameObject m_DetailBtn;
	public GameObject m_HotIcon;
	
	/// <summary>
	/// The code and index from the latest SetData, sent back by OnClickBuyBtn.
	/// </summary>
	private ObscuredString m_Type = string.Empty;
	private ObscuredInt m_Idx = 0;
	
	/// <summary>
	/// Set only when SetData gets a non-null action, so a later call with null keeps the earlier
	/// callback.
	/// </summary>
	private Action<ObscuredString, ObscuredInt> m_Action;
	private BoxCollider m_Collider;
	
	/// <summary>
	/// Byte colours scaled to 0–1; for example, 229/255 is about 0.898 for the green channel.
	/// </summary>
	private Color m_DiaColor = new Color(49.0f/255.0f, 229.0f/255.0f, 133.0f/255.0f);
	private Color m_HonorColor = new Color(221.0f/255.0f, 174.0f/255.0f, 52.0f/255.0f);
	

	public GameObject m_Reward1Obj;
	public GameObject m_Reward2Obj;
	public GameObject m_Reward3Obj;

	public UITable m_Table;
	
	public void SetData(ObscuredString type, ObscuredInt idx, Action<ObscuredString, ObscuredInt> action)
	{
		if(action != null)
		{
			m_Action = action;
		}
		
		// Fetched on every call so the collider is ready before it is enabled below.
		m_Collider = m_BuyBtn.GetComponent<BoxCollider>();
		
		m_Type = type;
		m_Idx = idx;

		// Reset to the default state first, because a reused cell may still hold another package's
		// state; the branches below turn the detail button back on where they need it.
		m_DetailBtn.SetActive(false);
		m_HotIcon.SetActive(true);
		
		m_Collider.enabled = true;
		
		// First group: one reward, a buy button that is always enabled, and no purchased check.
		if(CSingleton<StringManager>.Instance.Compare(type, "D") || CSingleton<StringManager>.Instance.Compare(type, "H") || CSingleton<StringManager>.Instance.Compare(type, "BI"))
		{
			m_BuyBtn.GetComponent<UIButton>().enabled = true;
			m_Collider.enabled = true;
			
			// Linear scan of the package rows; only the first match is used because of the break.
			for(ObscuredInt i = 0; i < CSingleton<DataManager>.Instance.m_OncePackageDict.Count; i++)
			{
				
				Dictionary<string, string> dic = CSingleton<DataManager>.Instance.m_OncePackageDict[i];
				if(CSingleton<StringManager>.Instance.Compare(dic["reward"], type))
				{
					m_NameLabel.text = dic["name"].ToString();
					// The "price" string is converted to an integer and then formatted as local
					// cash by ConvertCashManager.
					m_PriceLabel.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash(CSingleton<StringManager>.Instance.StringToInteger(dic["price"].ToString()));
					
					m_BuyCommentLabel.text = CSingleton<StringManager>.Instance.GetString("str_package_buff_item_once");
					
					if(CSingleton<StringManager>.Instance.Compare(type, "D"))
					{
						m_Reward1Sprite.spriteName = "jewel";
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(CSingleton<StringManager>.Instance.StringToInteger(dic["reward_cnt"].ToString()));
						m_Reward1Label.color = m_DiaColor;
						// MakePixelPerfect runs first and the fixed size and scale are set after
						// it, so they override the size taken from the sprite.
						m_Reward1Sprite.MakePixelPerfect();
						m_Reward1Sprite.width = 82;
						m_Reward1Sprite.height = 84;
						m_Reward1Sprite.transform.localScale = new Vector2(0.35f, 0.35f);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "H"))
					{
						m_Reward1Sprite.spriteName = "trophy_icon";
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(CSingleton<StringManager>.Instance.StringToInteger(dic["reward_cnt"].ToString()));
						m_Reward1Label.color = m_HonorColor;
						m_Reward1Sprite.MakePixelPerfect();
						m_Reward1Sprite.width = 36;
						m_Reward1Sprite.height = 48;
						m_Reward1Sprite.transform.localScale = new Vector2(0.6f, 0.6f);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "BI"))
					{
						m_Reward1Sprite.spriteName = "buff_elementary";
						m_Reward1Label.text = CSingleton<StringManager>.Instance.GetString("str_shop_package_happy_item");
						m_Reward1Label.color = m_HonorColor;
						m_Reward1Sprite.MakePixelPerfect();
						m_Reward1Sprite.width = 82;
						m_Reward1Sprite.height = 84;
						m_Reward1Sprite.transform.localScale = new Vector2(0.35f, 0.35f);
					}

					// Slots 2 and 3 are hidden because this group has one reward; the other groups
					// show them again through SetOn.
					m_Reward2Sprite.gameObject.SetActive(false);
					m_Reward2Label.gameObject.SetActive(false);
					m_Reward2Obj.SetActive(false);
					m_Reward3Sprite.gameObject.SetActive(false);
					m_Reward3Label.gameObject.SetActive(false);
					m_Reward3Obj.SetActive(false);
					
					// The icon atlas is loaded by path on every match, and the row's "path" names
					// the sprite inside it.
					m_IconSprite.atlas = Resources.Load("Atlas/Quest", typeof(UIAtlas)) as UIAtlas;
					m_IconSprite.spriteName = dic["path"].ToString();
					m_IconSprite.MakePixelPerfect();
					
					break;
				}
			}
		}
		else if(CSingleton<StringManager>.Instance.Compare(type, "LP") || CSingleton<StringManager>.Instance.Compare(type, "MP") || CSingleton<StringManager>.Instance.Compare(type, "HP"))
		{
			m_BuyBtn.GetComponent<UIButton>().enabled = true;
			m_Collider.enabled = true;
			
			m_DetailBtn.SetActive(true);
			
			for(ObscuredInt i = 0; i < CSingleton<DataManager>.Instance.m_OncePackageDict.Count; i++)
			{
				
				Dictionary<string, string> dic = CSingleton<DataManager>.Instance.m_OncePackageDict[i];
				if(CSingleton<StringManager>.Instance.Compare(dic["reward"], type))
				{
					m_NameLabel.text = dic["name"].ToString();
					m_PriceLabel.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash(CSingleton<StringManager>.Instance.StringToInteger(dic["price"].ToString()));
					
					m_BuyCommentLabel.text = CSingleton<StringManager>.Instance.GetString("str_package_tournament_once");
					
					m_DetailBtn.SetActive(true);
					
					ObscuredBool purchaseFlag = false;
					
					// LP uses slot 0 and MP slot 1; any other code in this group, that is HP, uses
					// slot 2. A value above 0 counts as bought.
					if(CSingleton<StringManager>.Instance.Compare(type, "LP"))
					{
						if(CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3[0] > 0)
						{
							purchaseFlag = true;
						}
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "MP"))
					{
						if(CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3[1] > 0)
						{
							purchaseFlag = true;
						}
					}
					else
					{
						if(CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3[2] > 0)
						{
							purchaseFlag = true;
						}
					}
					
					// When bought, both the button component and its collider are turned off so
					// taps are ignored, and the price is replaced by the remaining-day text.
					if(purchaseFlag)
					{
						m_BuyBtn.GetComponent<UIButton>().enabled = false;
						m_Collider.enabled = false;
						m_PriceLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_package_buff_item"), CSingleton<DataManager>.Instance.m_RemainDayForPackage.ToString());
					}
					else
					{
						m_BuyBtn.GetComponent<UIButton>().enabled = true;
						m_Collider.enabled = true;
						m_PriceLabel.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash(CSingleton<StringManager>.Instance.StringToInteger(dic["price"].ToString()));
					}
					
					// Shows all six reward labels and sprites, which the first group may have
					// hidden on this cell.
					SetOn();
					
					// Fixed amounts for slots 1 and 2, with slot 2 one tenth of slot 1, for
					// example LP gives 2,000 and 200.
					if(CSingleton<StringManager>.Instance.Compare(type, "LP"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(2000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(200);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "MP"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(4000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(400);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "HP"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(6000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(600);
					}
					
					m_Reward1Sprite.spriteName = "jewel";
					m_Reward1Label.color = m_DiaColor;
					m_Reward1Sprite.MakePixelPerfect();
					m_Reward1Sprite.width = 82;
					m_Reward1Sprite.height = 84;
					m_Reward1Sprite.transform.localScale = new Vector2(0.35f, 0.35f);
					
					// Slot 2 only changes sprite and colour; its size and scale are left as they
					// were.
					m_Reward2Sprite.spriteName = "trophy_icon";
					m_Reward2Label.color = m_HonorColor;
					
					m_Reward3Sprite.spriteName = "rebirth copy";
					m_Reward3Sprite.MakePixelPerfect();
					m_Reward3Sprite.transform.localScale = new Vector3(0.35f, 0.35f, 0.0f);
					m_Reward3Label.text = CSingleton<StringManager>.Instance.GetString("str_item_name");
					m_Reward3Label.color = new Color(58.0f/255.0f, 177.0f/255.0f, 1.0f);
					
					m_IconSprite.atlas = Resources.Load("Atlas/Quest", typeof(UIAtlas)) as UIAtlas;
					m_IconSprite.spriteName = dic["path"].ToString();
					m_IconSprite.MakePixelPerfect();
					
					m_Reward1Obj.SetActive(true);
					m_Reward2Obj.SetActive(true);
					m_Reward3Obj.SetActive(true);
					
					break;
				}
			}
		}
		else if(CSingleton<StringManager>.Instance.Compare(type, "LT") || CSingleton<StringManager>.Instance.Compare(type, "MT") || CSingleton<StringManager>.Instance.Compare(type, "HT"))
		{
			for(ObscuredInt i = 0; i < CSingleton<DataManager>.Instance.m_OncePackageDict.Count; i++)
			{
				
				Dictionary<string, string> dic = CSingleton<DataManager>.Instance.m_OncePackageDict[i];
				// No buy button is enabled before this point; a match either enables it or
				// disables it through the check below.
				if(CSingleton<StringManager>.Instance.Compare(dic["reward"], type))
				{
					m_NameLabel.text = dic["name"].ToString();
					
					m_BuyCommentLabel.text = CSingleton<StringManager>.Instance.GetString("str_package_tournament_once");
					
					m_DetailBtn.SetActive(true);
					
					ObscuredBool purchaseFlag = false;
					
					if(CSingleton<StringManager>.Instance.Compare(type, "LT"))
					{
						if(CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag[0] > 0)
						{
							purchaseFlag = true;
						}
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "MT"))
					{
						if(CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag[1] > 0)
						{
							purchaseFlag = true;
						}
					}
					else
					{
						if(CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag[2] > 0)
						{
							purchaseFlag = true;
						}
					}
					
					if(purchaseFlag)
					{
						m_BuyBtn.GetComponent<UIButton>().enabled = false;
						m_Collider.enabled = false;
						m_PriceLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_package_buff_item"), CSingleton<DataManager>.Instance.m_RemainDayForPackage.ToString());
					}
					else
					{
						m_BuyBtn.GetComponent<UIButton>().enabled = true;
						m_Collider.enabled = true;
						m_PriceLabel.text = CSingleton<ConvertCashManager>.Instance.GetGlobalCash(CSingleton<StringManager>.Instance.StringToInteger(dic["price"].ToString()));
					}
					
					SetOn();
					
					// Amounts rise in steps of 6,000; for example, MT gives 12,000 and 1,200.
					if(CSingleton<StringManager>.Instance.Compare(type, "LT"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(6000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(600);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "MT"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(12000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(1200);
					}
					else if(CSingleton<StringManager>.Instance.Compare(type, "HT"))
					{
						m_Reward1Label.text = CSingleton<StringManager>.Instance.AddComma(18000);
						m_Reward2Label.text = CSingleton<StringManager>.Instance.AddComma(1800);
					}
					
					m_Reward1Sprite.spriteName = "jewel";
					m_Reward1Label.color = m_DiaColor;
					m_Reward1Sprite.MakePixelPerfect();
					m_Reward1Sprite.width = 82;
					m_Reward1Sprite.height = 84;
					m_Reward1Sprite.transform.localScale = new Vector2(0.35f, 0.35f);
					
					m_Reward2Sprite.spriteName = "trophy_icon";
					m_Reward2Label.color = m_HonorColor;

					m_Reward3Sprite.spriteName = "buff_advanced";
					m_Reward3Sprite.MakePixelPerfect();
					m_Reward3Sprite.width = 82;
					m_Reward3Sprite.height = 84;
					m_Reward3Sprite.transform.localScale = new Vector3(0.35f, 0.35f, 0.0f);
					m_Reward3Label.color = new Color(227.0f/255.0f, 113.0f/255.0f, 10.0f/255.0f);
					m_Reward3Label.text = CSingleton<StringManager>.Instance.GetString("str_item_name");
					
					m_IconSprite.atlas = Resources.Load("Atlas/Quest", typeof(UIAtlas)) as UIAtlas;
					m_IconSprite.spriteName = dic["path"].ToString();
					m_IconSprite.MakePixelPerfect();
					
					m_Reward1Obj.SetActive(true);
					m_Reward2Obj.SetActive(true);
					m_Reward3Obj.SetActive(true);
					
					break;
				}
			}
		}
		
		// Runs for every code, including unmatched ones, so the table lays out again after reward
		// slots have been shown or hidden.
		m_Table.Reposition();
	}
	
	/// <summary>
	/// Turns on the label and sprite of all three reward slots; the slot container objects are
	/// switched separately by the caller.
	/// </summary>
	private void SetOn()
	{
		m_Reward1Label.gameObject.SetActive(true);
		m_Reward2Label.gameObject.SetActive(true);
		m_Reward3Label.gameObject.SetActive(true);
		
		m_Reward1Sprite.gameObject.SetActive(true);
		m_Reward2Sprite.gameObject.SetActive(true);
		m_Reward3Sprite.gameObject.SetActive(true);
	}
	
	public void OnClickDetailBtn()
	{
		// The L, M and H codes map to pages 1, 2 and 3, sent with "R" for the second group and "B"
		// for the third; codes from the first group open nothing.
		if(CSingleton<StringManager>.Instance.Compare(m_Type, "LP") || CSingleton<StringManager>.Instance.Compare(m_Type, "MP") || CSingleton<StringManager>.Instance.Compare(m_Type, "HP"))
		{
			ObscuredInt page = 0;
			switch((string)m_Type)
			{
			case "LP": page = 1; break;
			case "MP": page = 2; break;
			case "HP": page = 3; break;
			}
			
			PackageDetailManager.Instance.SetDetails("R", page);
		}
		else if(CSingleton<StringManager>.Instance.Compare(m_Type, "LT") || CSingleton<StringManager>.Instance.Compare(m_Type, "MT") || CSingleton<StringManager>.Instance.Compare(m_Type, "HT"))
		{
			ObscuredInt page = 0;
			switch((string)m_Type)
			{
			case "LT": page = 1; break;
			case "MT": page = 2; break;
			case "HT": page = 3; break;
			}
			
			PackageDetailManager.Instance.SetDetails("B", page);
		}
	}
	
	public void OnClickBuyBtn()
	{
		// The sound plays even when no callback is set.
		SoundGM.Instance.CallSound_1();
		
		if(m_Action != null)
			m_Action(m_Type, m_Idx);
	}
}
