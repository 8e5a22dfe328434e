using System;
using System.Collections.Generic;
using UnityEngine;

// Recycling list: keeps one item (a copy of m_ItemPrefab under m_scItemList) per OnGetItemCount() and hands each to OnUpdateItem(index, item).
public class CUIListView : MonoBehaviour
{
	public Action<int, GameObject> OnUpdateItem;
	public Func<int> OnGetItemCount;
	public GameObject m_scItemList;
	public GameObject m_ItemPrefab;
	public float m_ItemHeight = 100f;

	List<GameObject> m_Items = new List<GameObject>();

	// An item template kept in the scene stays hidden.
	void Awake()
	{
		if (m_ItemPrefab.transform.parent != null) m_ItemPrefab.SetActive(false);
	}

	public void Init()
	{
		Refresh();
	}

	// Back to the top with the count asked again.
	public void Reset()
	{
		UIScrollView sv = m_scItemList.GetComponent<UIScrollView>();
		if (sv != null) sv.ResetPosition();
		Refresh();
	}

	public void Refresh()
	{
		int n = OnGetItemCount == null ? 0 : OnGetItemCount();
		while (m_Items.Count < n)
		{
			GameObject go = NGUITools.AddChild(m_scItemList, m_ItemPrefab);
			go.transform.localPosition = new Vector3(0, -m_ItemHeight * m_Items.Count, 0);
			m_Items.Add(go);
		}
		for (int i = 0; i < m_Items.Count; i++)
		{
			m_Items[i].SetActive(i < n);
			if (i < n && OnUpdateItem != null) OnUpdateItem(i, m_Items[i]);
		}
	}
}
