/*
 * Builds the list of 34 America country cells. Each cell gets its index and a callback that resets
 * the list and passes control to CountryManager.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class CountryAmericaManager : MonoBehaviour
{
	public CUIListView m_ListView;
	private ObscuredInt NATION_CNT = 34;

    private void OnEnable()
	{
		SetListView();
	}

	private void OnDisable()
	{
		m_ListView.OnUpdateItem = null;
		m_ListView.OnGetItemCount = null;
	}

	private void SetListView()
	{
		Action<int, GameObject> OnUpdateItem = delegate (int idx, GameObject obj)
		{
			CountryCellManager cell_mgr = obj.GetComponent<CountryCellManager>();
			cell_mgr.SetData(delegate
			{
				m_ListView.Reset();

				// ExecuteTournament has to run before Hide, because Hide clears the tournament
				// callback that it runs.
				CountryManager.Instance.ExecuteTournament();
				CountryManager.Instance.Hide();
			}, Continent.America, idx);
		};
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.OnGetItemCount += delegate
		{
			return (int)NATION_CNT;
		};

		m_ListView.Init();
	}
}
