/*
 * Awake sets Instance and hides the popup, so Instance stays null until then; Show keeps idx and
 * reads the text under "str_shop_ad_detail_" plus idx (2 reads "str_shop_ad_detail_2").
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// The ad-shop detail popup (prefab "Prefab/Main/Shop/ShopADPopup") for offer idx.
public class ShopDetailManager : MonoBehaviour
{
	static ShopDetailManager instance = null;
	public static ShopDetailManager Instance { get { return instance; } }

	public UILabel m_Comment;
	public ObscuredInt m_Idx = 0;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void Show(ObscuredInt idx)
	{
		m_Idx = idx;
		m_Comment.text = StringManager.Instance.GetString("str_shop_ad_detail_" + idx);
		gameObject.SetActive(true);
	}

	public void Hide() { gameObject.SetActive(false); }
}
