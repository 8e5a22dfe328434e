using UnityEngine;

// The relic detail popup (prefab "Prefab/Main/Relic/RelicDetail"): kind "AC" accessory, "AN" ancient, "LE" legend relics.
public class RelicDetailManager : MonoBehaviour
{
	static RelicDetailManager instance = null;
	public static RelicDetailManager Instance { get { return instance; } }

	public UILabel m_Title;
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
		gameObject.SetActive(true);
	}

	public void Hide() { gameObject.SetActive(false); }
}
