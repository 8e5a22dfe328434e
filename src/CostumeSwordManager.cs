/*
 * Lists the shop's costume swords in a recycled list view and carries out their purchase. A cell
 * reports a tap through Callback with a sword number, an ownership flag and a gem price, and these
 * are kept in fields so the separate buy popup's buttons can finish or cancel later. Flag 3 asks
 * through the shared yes/no popup, flag 2 opens the buy popup with the price, and any other flag
 * does nothing. BuyItem spends the gems, sets the sword's bit in all five CSword fields, swaps the
 * sword on the five preview objects, refreshes the list and shows a completion popup.
 * DataManager.m_CostumeBuyFlag is set true when a purchase starts and false on cancel, on too few
 * gems and when the completion popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CostumeSwordManager : MonoBehaviour
{
	public CUIListView m_ListView;
	public GameObject m_KnightCloth;
	public GameObject m_AssassinCloth;
	public GameObject m_ArcherCloth;
	public GameObject m_WizardCloth;
	public GameObject m_DoctorCloth;
	public GameObject m_BuyPopup;
	public UILabel m_BuyPriceLabel;
	
	/// <summary>
	/// Holds 0 to Count-1 and is only used for the item count; with 4 swords it is [0,1,2,3] and
	/// the count is 4.
	/// </summary>
	private List<int> m_List = new List<int>();
	private List<Costume> m_SwordList = new List<Costume>();
	/// <summary>
	/// The selection saved by Callback for OnClickOkBtn, reset to 0 by OnClickNoBtn.
	/// </summary>
	private ObscuredInt m_Index = 0;
	private ObscuredInt m_OwnFlag = 0;
	private ObscuredInt m_Price = 0;

	private void Start()
	{
		m_SwordList = GameDataManager.GetCostumeSwordListForShop();
		for(ObscuredInt i = 0; i < m_SwordList.Count; i++)
		{
			m_List.Add(i);
		}
		
		// The handlers are attached before Init so they are in place when the list view starts.
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.OnGetItemCount += OnGetItemCount;
		m_ListView.Init();
	}
		
	int OnGetItemCount()
	{
		return m_List.Count;
	}

	void OnUpdateItem(int idx, GameObject obj)
	{
		CostumeSwordCellManager cell = obj.GetComponent<CostumeSwordCellManager>();
		// Every cell gets the whole sword list plus its own index and the "S" code as it stands.
		cell.SetData(m_SwordList, idx, Callback, "S");
    }

	private void Callback(ObscuredInt idx, ObscuredInt ownFlag, ObscuredInt price)
	{
		m_Index = idx;
		m_OwnFlag = ownFlag;
		m_Price = price;
		
		// Only flags 3 and 2 lead to a purchase; both paths end in BuyItem with the same three
		// values.
		if(ownFlag == 3)
		{
			IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
			IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, 
												 CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
												 CSingleton<StringManager>.Instance.GetString("str_purchase"),
			                                     () => { CSingleton<DataManager>.Instance.m_CostumeBuyFlag = true; BuyItem(idx, ownFlag, price); },
			                                     () => { IdleGameManager.Instance.cpopup.Hide(); },
			                                     null,
			                                     () => { IdleGameManager.Instance.cpopup.Hide(); }
			                                    );
		}
		else if(ownFlag == 2)
		{
			CSingleton<DataManager>.Instance.m_CostumeBuyFlag = true;
			m_BuyPriceLabel.text = CSingleton<StringManager>.Instance.Concat(new string[] { "X ", CSingleton<StringManager>.Instance.AddComma(price) });
			m_BuyPopup.SetActive(true);
		}
	}

	public void OnClickOkBtn()
	{
		IdleGameManager.Instance.cpopup.Hide();
		m_BuyPopup.SetActive(false);
		// Uses the saved fields because the popup button passes no arguments.
		BuyItem(m_Index, m_OwnFlag, m_Price);
	}

	public void OnClickNoBtn()
	{
		IdleGameManager.Instance.cpopup.Hide();
		CSingleton<DataManager>.Instance.m_CostumeBuyFlag = false;
		m_BuyPopup.SetActive(false);
		
		m_Index = 0;
		m_OwnFlag = 0;
		m_Price = 0;
	}
	
	private void BuyItem(ObscuredInt idx, ObscuredInt ownFlag, ObscuredInt price)
	{
		// The lookup uses the number before it is decremented below; for example, number 3 loads
		// sword 3 and passes 2 to ReplaceSword.
		Costume sword = GameDataManager.GetCostumeSwordForShopByNo(idx);
		// Gems are checked before anything changes, so a short balance leaves ownership and
		// sprites untouched.
		if(CSingleton<PlayerData>.Instance.Dia < price)
		{
			IdleGameManager.Instance.cpopup.Hide();
			Menu.Instance.Btn_Nodia_On();
			CSingleton<DataManager>.Instance.m_CostumeBuyFlag = false;
			return;
		}
			
		CSingleton<PlayerData>.Instance.SetDia(-price);
		// OR adds only this sword's bit and keeps the other owned swords; buying the same sword
		// again leaves the fields as they were.
		CSingleton<PlayerData>.Instance.CSwordK |= sword.BIT_NO;
		CSingleton<PlayerData>.Instance.CSwordS |= sword.BIT_NO;
		CSingleton<PlayerData>.Instance.CSwordA |= sword.BIT_NO;
		CSingleton<PlayerData>.Instance.CSwordW |= sword.BIT_NO;
		CSingleton<PlayerData>.Instance.CSwordD |= sword.BIT_NO;
		
		idx = idx - 1;				//스프라이트이름 조정
		m_KnightCloth.GetComponent<CharChange>().ReplaceSword("K", idx, true);
		m_AssassinCloth.GetComponent<CharChange>().ReplaceSword("S", idx, true);
		m_ArcherCloth.GetComponent<CharChange>().ReplaceSword("A", idx, true);
		m_WizardCloth.GetComponent<CharChange>().ReplaceSword("W", idx, true);
		m_DoctorCloth.GetComponent<CharChange>().ReplaceSword("D", idx, true);
		
		// Redraws the cells after ownership has changed.
		m_ListView.Refresh();
		
		IdleGameManager.Instance.cpopup.Hide();
		IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
		IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, 
											 CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
											 CSingleton<StringManager>.Instance.GetString("str_purchase_complete"),
		                                     null,
		                                     null,
		                                     () => { IdleGameManager.Instance.cpopup.Hide(); CSingleton<DataManager>.Instance.m_CostumeBuyFlag = false; },
		                                     () => { IdleGameManager.Instance.cpopup.Hide(); CSingleton<DataManager>.Instance.m_CostumeBuyFlag = false; }
		                                    );
	}
}
