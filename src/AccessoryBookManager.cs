using System.Collections.Generic;
using UnityEngine;

// The accessory book (prefab "Prefab/Main/Accessary/pop_accessory_book"): one row per set (1..50), its name and
// its five pieces, white when owned and black when not, like the shop cell's small icons.
public class AccessoryBookManager : MonoBehaviour
{
	static AccessoryBookManager m_Instance = null;
	public static AccessoryBookManager Instance { get { return m_Instance; } }

	public CUIListView m_ListView;
	public UILabel m_TotalCntLabel;

	void Awake()
	{
		m_Instance = this;
		Hide();
	}

	void OnEnable()
	{
		m_TotalCntLabel.text = string.Format(StringManager.Instance.GetString("str_total_accessory_have_cnt"), GameDataManager.GetUserAccessoryData().Count);
		m_ListView.OnUpdateItem = OnUpdateItem;
		m_ListView.OnGetItemCount = () => 50;
		m_ListView.Init();
	}

	void OnDisable()
	{
		m_ListView.OnUpdateItem = null;
		m_ListView.OnGetItemCount = null;
	}

	// A row: its label gets the set's name, its sprites the pieces 1..5.
	void OnUpdateItem(int idx, GameObject obj)
	{
		int set_no = idx + 1;
		List<int> setList = GameDataManager.GetAccessorySet(set_no);
		obj.GetComponentInChildren<UILabel>().text = StringManager.Instance.Concat(GameDataManager.GetAccessaryByAccNo(set_no, 1).NAME, " ", StringManager.Instance.GetString("str_label_set"));
		UISprite[] icons = obj.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < icons.Length; i++)
		{
			icons[i].spriteName = StringManager.Instance.Concat(set_no.ToString(), "_", (i + 1).ToString());
			icons[i].color = setList.Contains(i + 1) ? Color.white : Color.black;
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
