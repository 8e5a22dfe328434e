/*
 * Drives the five-tab accessory screen: brooch, earring, necklace, ring and handkerchief lists,
 * plus totals for owned items, complete sets, honor and relic rate. When the screen is enabled
 * with the data manager's accessory flag set, SetNetwork builds one index list per category from
 * its slot count and wires the matching CUIListView so each cell's AccessoryItemManager receives
 * the user's accessories of that type. It then shows the first tab. Enchant and shop completion
 * rebuild the screen by calling Initialize before SetNetwork, because SetList only appends.
 * Disabling the screen clears the flag and unhooks the list delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class AccessoryManager : MonoBehaviour 
{
	public CUIListView 		m_BroochListView;
	public CUIListView 		m_EarringListView;
	public CUIListView 		m_NecklaceListView;
	public CUIListView 		m_RingListView;
	public CUIListView 		m_HankieListView;

	public UILabel 			m_HonorCntLabel;
	public UILabel 			m_TotalRelicRateLabel;
	public UILabel 			m_TotalCntLabel;
	public UILabel 			m_TotalSetCntLabel;

	public GameObject[] 	m_Back;

	public GameObject 		m_Popup;
	public UILabel 			m_PopupCommentLabel;		// #.장착해제

	private List<int> 		m_BroochList 	= new List<int>();					// 브로치
	private List<int> 		m_EarringList 	= new List<int>();				// 귀걸이
	private List<int> 		m_NecklaceList 	= new List<int>();				// 목걸이
	private List<int>		m_RingList 		= new List<int>();					// 반지
	private List<int> 		m_HankieList 	= new List<int>();					// 손수건

	/// <summary>
	/// Scroll item roots per category in tab order; SetListView sets them and ShowTab toggles them.
	/// </summary>
	private GameObject[] 	m_ListView 		= new GameObject[5];			// 리스트 뷰
	private ObscuredInt             m_AccNo 		= 			0;					// 선택한 악세사리
	private ObscuredInt             m_TabNo 		= 			0;					// 현재 탭

	void OnEnable()
	{
		if(CSingleton<DataManager>.Instance.m_AccessoryActive)
		{
			m_TabNo = 1;
			SetNetwork();
		}
	}

	private void SetNetwork()
	{
		// Category letters in slot-list order: position i pairs with slot count entry i and with
		// accessory type i + 1.
		ObscuredString[] categoryLetters = {"B", "E", "N", "R", "H"};
		for(ObscuredInt i = 0;i < categoryLetters.Length;i++)
		{
			// The callback runs synchronously inside SetList, so i still holds this iteration's
			// index when the type's user data is fetched.
			SetList(categoryLetters[i], CSingleton<DataManager>.Instance.m_AccessorySlotList[i], (type, cnt) => 
			{
				SetListView(type, GameDataManager.GetUserAccessoryDataByType((i + 1)), cnt);
			});

			// 악세사리 슬롯이 꽉찼을때
			if(CSingleton<DataManager>.Instance.m_AccessorySlotList[i] > CConstants.MAX_ACC_TYPE_COUNT)
			{
				// The clamp runs after SetList has already used this count, so it bounds the count
				// only for later rebuilds.
				CSingleton<DataManager>.Instance.m_AccessorySlotList[i] = CConstants.MAX_ACC_TYPE_COUNT;
			}
		}

		ObscuredInt total_set_cnt = 0;
		// Counts the set numbers from 1 to 50 in which the player owns at least five pieces.
		for(ObscuredInt i = 0;i < 50;i++)
		{
			List<int> setList = GameDataManager.GetAccessorySet(i + 1);
			if(setList.Count >= 5)
			{
				total_set_cnt++;
			}
		}
		ObscuredInt total = GameDataManager.GetUserAccessoryData().Count;
		m_TotalCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_accessory_have_cnt"), total);
		m_TotalSetCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_accessory_set_cnt"), total_set_cnt);
		m_HonorCntLabel.text = CSingleton<StringManager>.Instance.AddComma((int)CSingleton<PlayerData>.Instance.Honor);
		HomeTeam.Instance.Set_m_AccPower();
		// Scales the team's accessory power to a percentage; for example, 0.25 shows as 25%.
		ObscuredFloat acc_power = (float)HomeTeam.Instance.AccPower() * 100f;
		m_TotalRelicRateLabel.text = StringManager.Instance.Concat(string.Format(CSingleton<StringManager>.Instance.GetString("str_total_relic_rate_increase"), CSingleton<StringManager>.Instance.AddComma((float)acc_power)), "%");

		ShowTab(m_TabNo);
	}

	void OnDisable()
	{
		if(CSingleton<DataManager>.Instance.m_AccessoryActive)
		{
			CSingleton<DataManager>.Instance.m_AccessoryActive = false;
			Initialize();
		}
	}

	/// <summary>
	/// Empties the index lists and drops the delegates, so the next SetNetwork starts from zero
	/// cells and does not stack handlers.
	/// </summary>
	private void Initialize()
	{
		if(m_BroochList.Count > 0)
		{
			m_BroochList.Clear();
		}

		if(m_EarringList.Count > 0)
		{
			m_EarringList.Clear();
		}

		if(m_NecklaceList.Count > 0)
		{
			m_NecklaceList.Clear();
		}

		if(m_RingList.Count > 0)
		{
			m_RingList.Clear();
		}

		if(m_HankieList.Count > 0)
		{
			m_HankieList.Clear();
		}

		for(ObscuredInt i = 0;i < m_ListView.Length;i++)
		{
			m_ListView[i] = null;
		}

		// 악세사리 null 처리
		m_BroochListView.OnUpdateItem 		= null;
		m_BroochListView.OnGetItemCount 	= null;
		m_EarringListView.OnUpdateItem 		= null;
		m_EarringListView.OnGetItemCount 	= null;
		m_NecklaceListView.OnUpdateItem	 	= null;
		m_NecklaceListView.OnGetItemCount 	= null;
		m_RingListView.OnUpdateItem 		= null;
		m_RingListView.OnGetItemCount 		= null;
		m_HankieListView.OnUpdateItem 		= null;
		m_HankieListView.OnGetItemCount 	= null;
	}

	// 리스트 셋
	private void SetList(ObscuredString type, ObscuredInt cnt, Action<ObscuredString, ObscuredInt> act)
	{
		// Each list ends up holding 0 to cnt - 1, so its Count equals the slot count and sets the
		// list view's item count.
		for(ObscuredInt i = 0;i < cnt;i++)
		{
			switch((string)type)
			{
				case "B":
					m_BroochList.Add(i);
					break;
				case "E":
					m_EarringList.Add(i);
					break;
				case "N":
					m_NecklaceList.Add(i);
					break;
				case "R":
					m_RingList.Add(i);
					break;
				case "H":
					m_HankieList.Add(i);
					break;
			}
		}

		if(act != null)
		{
			act(type, cnt);
		}
	}

	// 리스트 뷰 설정
	private void SetListView(ObscuredString type, List<Dictionary<string, int>> userAccList, ObscuredInt slot_cnt)
	{
		// Runs for each visible cell: userAccList is this category's user data, and the slot
		// callback stores the accessory number and opens the popup.
		Action<int, GameObject> action = (idx, obj) => 
		{
			AccessoryItemManager accItem = obj.GetComponent<AccessoryItemManager>();
			accItem.SetData(userAccList, type, idx, GetSlotCount(type) - 1, (setNo, accNo, lv) => 
			{
				AccessoryEnchantManager.Instance.Show(setNo, accNo, lv, () => 
				{
					Initialize();
					SetNetwork();
				});
			}, (accNo) => 
			{
				m_AccNo = accNo;
				m_Popup.SetActive(true);
			});
		};
		switch((string)type)
		{
			case "B":
                                m_BroochListView.OnUpdateItem += action;
				m_BroochListView.OnGetItemCount += () => { return m_BroochList.Count; };
				m_BroochListView.Init();
				m_ListView[0] = m_BroochListView.m_scItemList;
				break;
			case "E":
				m_EarringListView.OnUpdateItem = action;
				m_EarringListView.OnGetItemCount += () => { return m_EarringList.Count; };
				m_EarringListView.Init();
				m_ListView[1] = m_EarringListView.m_scItemList;
				break;
			case "N":
				m_NecklaceListView.OnUpdateItem = action;
				m_NecklaceListView.OnGetItemCount += () => { return m_NecklaceList.Count; };
				m_NecklaceListView.Init();
				m_ListView[2] = m_NecklaceListView.m_scItemList;
				break;
			case "R":
				m_RingListView.OnUpdateItem = action;
				m_RingListView.OnGetItemCount += () => { return m_RingList.Count; };
				m_RingListView.Init();
				m_ListView[3] = m_RingListView.m_scItemList;
				break;
			case "H":
				m_HankieListView.OnUpdateItem = action;
				m_HankieListView.OnGetItemCount += () => { return m_HankieList.Count; };
				m_HankieListView.Init();
				m_ListView[4] = m_HankieListView.m_scItemList;
				break;
		}
	}

	/// <summary>
	/// Returns the slot count that SetList built for the letter, or 0 for an unknown letter.
	/// </summary>
	private ObscuredInt GetSlotCount(ObscuredString type)
	{
		// 슬롯 갯수 계산
		ObscuredInt cnt = 0;
		switch((string)type)
		{
			case "B":
				cnt = m_BroochList.Count;
				break;
			case "E":
				cnt = m_EarringList.Count;
				break;
			case "N":
				cnt = m_NecklaceList.Count;
				break;
			case "R":
				cnt = m_RingList.Count;
				break;
			case "H":
				cnt = m_HankieList.Count;
				break;
		}

		return cnt;
	}

	// 탭 보이기
	private void ShowTab(ObscuredInt idx)
	{
		// idx is 1-based, so tab 1 matches list view 0; every m_ListView entry must already be set
		// by SetListView.
		m_TabNo = idx;
		for(ObscuredInt i = 0;i < m_ListView.Length;i++)
		{
			if(i == idx - 1)
			{
				m_ListView[i].SetActive(true);
				m_Back[i].SetActive(true);

				// 탭 열릴 때마다 리스트 리셋
				switch(idx)
				{
					case 1:
						m_BroochListView.Reset();
						break;
					case 2:
						m_EarringListView.Reset();
						break;
					case 3:
						m_NecklaceListView.Reset();
						break;
					case 4:
						m_RingListView.Reset();
						break;
					case 5:
						m_HankieListView.Reset();
						break;
				}
			}
			else
			{
				m_ListView[i].SetActive(false);
				m_Back[i].SetActive(false);
			}
		}

		CSingleton<DataManager>.Instance.m_AccessoryBuyFlag = false;
	}

	public void OnClickTab(GameObject obj)
	{
		SoundGM.Instance.CallSound_1();	

		// Tab objects must be named by their tab number, because the name is parsed as the index.
		ObscuredInt idx = CSingleton<StringManager>.Instance.StringToInteger(obj.name);
		ShowTab(idx);
	}

	// 구매
	public void OnClickBuyBtn()
	{
		AccessoryShopManager.Instance.Show(() => 
		{
			Initialize();
			SetNetwork();
		});
	}

	public void OnClickCloseBtn()
	{
		// Refreshes the knight's accessory power before hiding the screen; hiding it triggers the
		// cleanup in OnDisable.
		Enemy.Instance.knight.Set_m_AccPower();
		gameObject.SetActive(false);
	}

	public void OnClickBookBtn()
	{
		AccessoryBookManager.Instance.Show();
	}
}
