using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// Reward notices (gems "D" / honor "H"), the not-enough-powder notice; closing runs the caller's action.
public class Notice : CSingleton<Notice>
{
	public GameObject m_Window;
	public UILabel m_Title;
	public UILabel m_Msg;
	public UISprite m_Icon;

	Action m_Close;

	void Awake()
	{
		m_Window.SetActive(false);
	}

	void Open(string title, string msg, string icon, Action close)
	{
		m_Title.text = title;
		m_Msg.text = msg;
		m_Icon.spriteName = icon;
		m_Close = close;
		m_Window.SetActive(true);
	}

	// A watched ad (ad) pays what the ads panel's row offers: 24 gems + 1 per 100 best stages or 6 honor + 1 per 500, twice that while event 4 runs; give: add it now.
	public void honordiaOpen(string type, int amount, bool ad, bool give, Action close)
	{
		bool dia = type == "D";
		if (ad) amount = (dia ? 24 + (int)DataManager.Instance.m_DiaAdCnt : 6 + (int)DataManager.Instance.m_HonorAdCnt) * (DataManager.Instance.GetCurrentEvent(4) ? 2 : 1);
		if (give)
		{
			if (dia) PlayerData.Instance.SetDia(amount);
			else PlayerData.Instance.Honor += amount;
			IdleGameManager.Instance.Label_Dia_Print();
			IdleGameManager.Instance.Print_Honor();
		}
		StringManager sm = StringManager.Instance;
		Open(sm.GetString("str_get_reward"), "+" + sm.AddComma(amount), dia ? "dia" : "honor", close);
	}

	public void OpenRewardAcquirePopup(string title, string msg, string type, int amount, Action close)
	{
		Open(title, StringManager.Instance.Concat(msg, "\n+", StringManager.Instance.AddComma(amount)), type == "D" ? "dia" : "honor", close);
	}

	public void OpenPowderNotice()
	{
		Open(StringManager.Instance.GetString("popup_title_alert"), StringManager.Instance.GetString("str_powder_shortage"), "powder", null);
	}

	public void Btn_Close()
	{
		m_Window.SetActive(false);
		Action close = m_Close;
		m_Close = null;
		if (close != null) close();
	}
}
