// The mission screen and the attendance boards (daily/returning with the list board inside, special 7-day), with their cells.
// A lock object lies over its claim button: while it shows, the touch lands on the lock, not on the button.
using System;
using UnityEngine;
using static Tables;

public static class MissionTables
{
	/// <summary>
	/// Shared path prefix for the attendance prefabs and their cells.
	/// </summary>
	const string A = "Prefab/Main/Attend/";

	public static void Register()
	{
		Engine.Prefabs["Prefab/Quest/Quest"] = go =>
		{
			MissionManager m = go.AddComponent<MissionManager>();
			// The five lists and the tabs sit inside m_Window, while the detail popup is a
			// separate child of the root.
			GameObject w = m.m_Window = Obj(go, "m_Window");
			// All five mission lists use the MissionItem cell, whose builder is registered below.
			m.m_DailyListView = List(w, "DailyList", "Prefab/Quest/MissionItem");
			m.m_WeeklyListView = List(w, "WeeklyList", "Prefab/Quest/MissionItem");
			m.m_InfiniteListView = List(w, "InfiniteList", "Prefab/Quest/MissionItem");
			m.m_SpecialListView = List(w, "SpecialList", "Prefab/Quest/MissionItem");
			m.m_MileageListView = List(w, "MileageList", "Prefab/Quest/MissionItem");
			m.m_Back = new GameObject[4];
			m.m_Icon = new UISprite[4];
			m.m_Scroll = new UISprite[4];
			m.m_NewIcon = new GameObject[4];
			UILabel l;
			// Tabs "1".."4": OnClickTab reads the tab number from the clicked object's name.
			for (int i = 1; i <= 4; i++)
			{
				// tab is declared inside the loop, so each click handler captures its own tab, not
				// the last one.
				GameObject tab = Tables.Kid<UIButton>(w, i.ToString()).gameObject;
				EventDelegate.Add(tab.GetComponent<UIButton>().onClick, () => m.OnClickTab(tab));
			}
			// Closing goes through IdleGameManager.Instance, not through the mission manager.
			Tables.Button(w, "MissionCloseBtn", () => IdleGameManager.Instance.CloseMission(), out l);
			GameObject d = m.m_DetailPopup = Obj(go, "m_DetailPopup");
			m.m_DiaCntLabel = Tables.Kid<UILabel>(d, "Dia");
			m.m_HonorCntLabel = Tables.Kid<UILabel>(d, "Honor");
			m.m_PowderCntLabel = Tables.Kid<UILabel>(d, "Powder");
			Tables.Button(d, "DetailCloseBtn", m.OnClickClose, out l);
			d.SetActive(false);
		};
		Engine.Prefabs["Prefab/Quest/MissionItem"] = go =>
		{
			MissionItem c = go.AddComponent<MissionItem>();
			UILabel l;
			// Button returns the button's GameObject; the manager keeps its UIButton component.
			c.m_GetBtn = Tables.Button(go, "GetBtn", c.OnClickGetBtn, out l).GetComponent<UIButton>();
			c.m_DetailBtn = Tables.Button(go, "DetailBtn", c.OnClickDetailBtn, out l);
			// The done mark starts hidden.
			c.m_DoneObj = Hidden(go, "Done");
		};

		// Children 0..2 are the 20-day board, the claim result and the returning-player board (Attendance opens them by index).
		Engine.Prefabs[A + "Attendance"] = go =>
		{
			Attendance a = go.AddComponent<Attendance>();
			GameObject main = Hidden(go, "AttendBoard"), result = Hidden(go, "AttendResult"), bonus = Hidden(go, "BokgiBoard");
			UILabel l;
			Tables.Button(go, "AttendIconBtn", a.Btn_Attend, out l);

			GameObject lockObj = Hidden(main, "Btn_Lock");
			Tables.Set(a, "Btn_Lock", lockObj);
			// The lock is read when the button is clicked: while Btn_Lock is active, a click does
			// nothing.
			Tables.Button(main, "AttendGetBtn", () => { if (!lockObj.activeSelf) a.GetItem(); }, out l);
			Tables.Button(main, "AttendXBtn", a.Btn_X, out l);
			// Twenty marks each, one per board day, named Yellow0 to Yellow19 and RedV0 to RedV19,
			// all hidden.
			Tables.Set(a, "Yellow", Many(main, "Yellow", 20));
			Tables.Set(a, "RedV", Many(main, "RedV", 20));
			Tables.Set(a, "Label_Title", Tables.Kid<UILabel>(main, "Label_Title"));
			a.m_TopText = Tables.Kid<UILabel>(main, "m_TopText");
			// Twelve dia labels and eight honor labels, named Dia0 to Dia11 and Honor0 to Honor7.
			a.m_DiaValue = Labels(main, "Dia", 12);
			a.m_HonorValue = Labels(main, "Honor", 8);
			UILabel lv = Tables.Kid<UILabel>(main, "m_Label_lv");
			Tables.Set(a, "m_Label_lv", lv);
			UILabel[] t = Labels(main, "Timer", 6);
			string[] tf = { "m_Hour1", "m_Hour2", "m_Minute1", "m_Minute2", "m_Second1", "m_Second2" };
			// Six one-digit labels in order: hour tens, hour ones, minute tens, minute ones,
			// second tens, second ones; Timer0 is the hour tens.
			for (int i = 0; i < 6; i++) Tables.Set(a, tf[i], t[i]);
			// The list version of the same board (another version's screen) shares its level and countdown labels.
			AttendManager am = main.AddComponent<AttendManager>();
			Tables.Set(am, "m_AttendLvLabel", lv);
			// Both managers point at the same UILabel objects: Timer0 and Timer1 are the hours
			// here and also m_Hour1 and m_Hour2 on Attendance.
			Tables.Set(am, "m_Hours", new[] { t[0], t[1] });
			Tables.Set(am, "m_Minutes", new[] { t[2], t[3] });
			Tables.Set(am, "m_Seconds", new[] { t[4], t[5] });
			Tables.Set(am, "m_ListView", List(main, "AttendList", A + "AttendCell"));

			// Eight image objects on the result panel, Img0 to Img7, all hidden.
			Tables.Set(a, "IMGIndex", Many(result, "Img", 8));
			Tables.Set(a, "Label_day", Tables.Kid<UILabel>(result, "Label_day"));
			Tables.Set(a, "Label_Color", Tables.Kid<UILabel>(result, "Label_Color"));
			// OK hides only the result panel, not the board.
			Tables.Button(result, "ResultOkBtn", () => result.SetActive(false), out l);

			GameObject bokgiLock = Hidden(bonus, "Bokgi_Lock");
			Tables.Set(a, "Bokgi_Lock", bokgiLock);
			// Same click-time check as the main board, against Bokgi_Lock.
			Tables.Button(bonus, "BokgiGetBtn", () => { if (!bokgiLock.activeSelf) a.GetBokgiItem(); }, out l);
			Tables.Button(bonus, "BokgiXBtn", () => bonus.SetActive(false), out l);
			// Five marks each on the returning-player board.
			Tables.Set(a, "BokgiYellow", Many(bonus, "BokgiYellow", 5));
			Tables.Set(a, "BokgiRedV", Many(bonus, "BokgiRedV", 5));
		};
		Engine.Prefabs[A + "AttendCell"] = go =>
		{
			AttendCellManager c = go.AddComponent<AttendCellManager>();
			// Focus and check icons both start hidden.
			Tables.Set(c, "m_FocusIcon", Hidden(go, "Focus"));
			Tables.Set(c, "m_CheckIcon", Hidden(go, "Check"));
		};

		Engine.Prefabs[A + "SpecialAttendance"] = go =>
		{
			SpecialAttendManager m = go.AddComponent<SpecialAttendManager>();
			// MainTables also registers this key with a template cell; whichever Register runs
			// later keeps it.
			m.m_ListView = List(go, "m_ListView", A + "SpecialAttendCell");
			m.m_LockObj = Hidden(go, "m_LockObj");
			UILabel l;
			// The handler reads m.m_LockObj when clicked, so whatever object the field holds at
			// that time decides whether the claim goes through.
			Tables.Button(go, "SpecialGetBtn", () => { if (!m.m_LockObj.activeSelf) m.OnClickAcquireBtn(); }, out l);
			Tables.Button(go, "SwordDetailBtn", m.OnClickDetailSword, out l);
			Tables.Button(go, "SpecialCloseBtn", m.Hide, out l);
		};
		Engine.Prefabs[A + "SpecialAttendCell"] = go =>
		{
			SpcialAttendCellManager c = go.AddComponent<SpcialAttendCellManager>();
			UILabel l;
			Tables.Button(go, "DetailBtn", c.OnClickDetailArmor, out l);
		};
	}

	/// <summary>
	/// n hidden objects named name0 to name(n-1): Many(main, "Yellow", 20) gives Yellow0 to
	/// Yellow19.
	/// </summary>
	static GameObject[] Many(GameObject parent, string name, int n)
	{
		GameObject[] a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Hidden(parent, name + i);
		return a;
	}

	/// <summary>
	/// Same naming as Many, but these are labels, and they are not hidden.
	/// </summary>
	static UILabel[] Labels(GameObject parent, string name, int n)
	{
		UILabel[] a = new UILabel[n];
		for (int i = 0; i < n; i++) a[i] = Tables.Kid<UILabel>(parent, name + i);
		return a;
	}
}
