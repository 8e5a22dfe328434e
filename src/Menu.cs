/*
 * Bottom-menu actions: a yes/no popup when gems run short that can open the shop panel, and a save
 * call.
 */
using UnityEngine;

// The main screen's bottom menu: the not-enough-gems question, the way to the shop, saving.
public class Menu : CSingleton<Menu>
{
	public GameObject m_Shop;

	void Awake()
	{
		m_Shop.SetActive(false);
	}

	public void Btn_Nodia_On()
	{
		StringManager sm = StringManager.Instance;
		CPopup popup = IdleGameManager.Instance.cpopup;
		popup.SetBtnLabel(sm.GetString("popup_btn_yes"), sm.GetString("popup_btn_no"), string.Empty);
		// Yes hides the popup and opens the shop; no only hides it.
		popup.Init(CPopup.TYPE.SELECT, sm.GetString("popup_title_alert"), sm.GetString("str_dia_shortage"), () => {
			popup.Hide();
			Btn_Nodia_GoShop();
		}, () => {
			popup.Hide();
		}, null);
	}

	public void Btn_Nodia_GoShop()
	{
		SoundGM.Instance.CallSound_1();
		m_Shop.SetActive(true);
	}

	public void DataSave()
	{
		// Writes pending preference changes to disk.
		PlayerPrefs.Save();
	}
}
