using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// The relic detail popup (prefab "Prefab/Main/Relic/RelicDetail"): kind "AC" accessory, "AN" ancient, "LE" legend relics: the title and the kind's figures.
public class RelicDetailManager : MonoBehaviour
{
	static RelicDetailManager instance = null;
	public static RelicDetailManager Instance { get { return instance; } }

	public UILabel m_Title;
	public UILabel m_Label;
	public string m_Kind = string.Empty;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void Show(string kind)
	{
		m_Kind = kind;
		m_Title.text = StringManager.Instance.GetString("str_relic_detail_" + kind.ToLower());
		// AC: the accessory relic power; AN/LE: each ancient/legend relic's level, as the collection book reads them.
		if (kind == "AC")
			m_Label.text = StringManager.Instance.Concat(StringManager.Instance.GetString("str_side_power"), (HomeTeam.Instance.AccPower() * 100).ToString("n0"), "%");
		else
		{
			List<ObscuredInt> lv = kind == "AN" ? DataManager.Instance.m_AncientLvList : DataManager.Instance.m_LegendLvList;
			m_Label.text = string.Empty;
			for (int i = 0; i < lv.Count; i++) m_Label.text += (i + 1) + ". LV." + lv[i] + "\n";
		}
		gameObject.SetActive(true);
	}

	public void Hide() { gameObject.SetActive(false); }
}
