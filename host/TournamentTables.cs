// Dungeon and tournaments: the dungeon menu (a MainScene window behind the door button) with its three rows, the tournament HUD's rank button,
// and the tournament rank, team group, result and reward screens with their list cells.
using System;
using UnityEngine;

/// <summary>
/// Registers the dungeon and tournament prefab builders and adds this file's Scene step to the
/// MainScene builder. Every tournament screen gets an m_ListView through List, whose item prefab is
/// one of the cell prefabs registered further down. Its buttons come from Btn and are wired to the
/// screen manager's handlers. Scene then builds the hidden dungeon window under the UIRoot and the
/// rank button on the TournamentManager. Register reads the existing MainScene entry, so
/// Tables.Register calls it after the builders that set that entry.
/// </summary>
public static class TournamentTables
{
	const string T = "Prefab/Main/Tournament/";

	public static void Register()
	{
		// The current builder is captured in main and runs first, so the UIRoot and
		// TournamentManager that Scene finds with FindObjectOfType already exist.
		Action main = Engine.Scenes["MainScene"];
		Engine.Scenes["MainScene"] = () => { main(); Scene(); };
		Engine.Prefabs["Prefab/Dungeon/DungeonCell"] = go =>
		{
			DungeonCellManager c = go.AddComponent<DungeonCellManager>();
			UIButton door = Btn(go, "DoorBtn", c.OnClickEnterButton);
			// NGUI buttons take touches through a collider, so the door button needs this
			// BoxCollider.
			door.gameObject.AddComponent<BoxCollider>();
			Tables.Set(c, "m_DoorButton", door);
			Btn(go, "DetailBtn", c.OnClickDetailButton);
		};
		Engine.Prefabs[T + "Rank/Personal/rank_tournament"] = go =>
		{
			var m = go.AddComponent<TournamentPersonalRankManager>();
			List(m, T + "Rank/Personal/Cell");
			// Each name must be a non-public instance field of an array type. For a UILabel[]
			// field, GetElementType gives UILabel and CreateInstance makes a three-slot UILabel
			// array.
			foreach (string f in new[] { "m_RankLabelObjs", "m_RankLabels", "m_RankSpriteObj", "m_RankSprite", "m_NationSprites", "m_UserIdLabels", "m_StageLabels" })
			{
				Type t = typeof(TournamentPersonalRankManager).GetField(f, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).FieldType;
				Tables.Set(m, f, Array.CreateInstance(t.GetElementType(), 3));   // before, me, next
			}
			Tables.Set(m, "m_ExistButton", Btn(go, "PRankExitBtn", m.OnClickExitBtn).gameObject);
			Btn(go, "PRankInfoBtn", m.OnClickIntroduceBtn);
			Btn(go, "PRankRewardBtn", m.OnClickRewardBtn);
			Btn(go, "PRankRefreshBtn", m.OnClickRefreshBtn);
			// Closing only deactivates the screen object, so the screen can be shown again without
			// being rebuilt.
			Btn(go, "PRankCloseBtn", () => go.SetActive(false));
		};
		Engine.Prefabs[T + "Rank/Team/rank_tournament"] = go =>
		{
			var m = go.AddComponent<TournamentTeamRankManager>();
			List(m, T + "Rank/Team/Cell");
			Tables.Set(m, "m_ExitButton", Btn(go, "TRankExitBtn", m.OnClickExitBtn).gameObject);
			Btn(go, "TRankInfoBtn", m.OnClickIntroduceBtn);
			Btn(go, "TRankRewardBtn", m.OnClickRewardBtn);
			Btn(go, "TRankRefreshBtn", m.OnClickRefreshBtn);
			Btn(go, "TRankCloseBtn", () => go.SetActive(false));
		};
		Engine.Prefabs[T + "TeamRank/team_rank"] = go =>
		{
			var m = go.AddComponent<TournamentTeamRankByGroupManager>();
			List(m, T + "TeamRank/Cell");
			Btn(go, "TGroupRefreshBtn", m.OnClickRefreshBtn);
			Btn(go, "TGroupCloseBtn", () => go.SetActive(false));
		};
		Engine.Prefabs[T + "Result/Personal/result_tournament"] = go =>
		{
			var m = go.AddComponent<TournamentPersonalResultManager>();
			List(m, T + "Result/Personal/Cell");
			Btn(go, "PResultAcquireBtn", m.OnClickAcquireBtn);
			Btn(go, "PResultRewardBtn", m.OnClickRewardBtn);
		};
		Engine.Prefabs[T + "Result/Team/result_tournament"] = go =>
		{
			var m = go.AddComponent<TournamentTeamResultManager>();
			List(m, T + "Result/Team/Cell");
			Btn(go, "TResultAcquireBtn", m.OnClickAcquireBtn);
			Btn(go, "TResultRewardBtn", m.OnClickRewardBtn);
		};
		Engine.Prefabs[T + "Reward/Personal/reward_tournament"] = go =>
		{
			List(go.AddComponent<TournamentPersonalReawrdManager>(), T + "Reward/Personal/Cell");
			Btn(go, "PRewardCloseBtn", () => go.SetActive(false));
		};
		Engine.Prefabs[T + "Reward/Team/reward_tournament"] = go =>
		{
			List(go.AddComponent<TournamentTeamRewardManager>(), T + "Reward/Team/Cell");
			Btn(go, "TRewardCloseBtn", () => go.SetActive(false));
		};
		Engine.Prefabs[T + "Rank/Personal/Cell"] = go => go.AddComponent<TournamentPersonalRankCellManager>();
		Engine.Prefabs[T + "TeamRank/Cell"] = go => go.AddComponent<TournamentTeamRankByGroupCellManager>();
		Engine.Prefabs[T + "Result/Personal/Cell"] = go => go.AddComponent<TournamentPersonalResultCellManager>();
		Engine.Prefabs[T + "Reward/Personal/Cell"] = go => go.AddComponent<TournamentPersonalRewardCellManager>();
		Engine.Prefabs[T + "Reward/Team/Cell"] = go => go.AddComponent<TournamentTeamRewardCellManager>();
		// Only the team rank and team result cells get a button: FindBtn, wired to the cell
		// manager added in the same call.
		Engine.Prefabs[T + "Rank/Team/Cell"] = go => Btn(go, "FindBtn", go.AddComponent<TournamentTeamRankCellManager>().OnClickFindButton);
		Engine.Prefabs[T + "Result/Team/Cell"] = go => Btn(go, "FindBtn", go.AddComponent<TournamentTeamResultCellManager>().OnClickFindButton);
	}

	// The dungeon menu, opened by the door button of the main screen; the rank button on the tournament HUD.
	static void Scene()
	{
		GameObject ui = UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject;
		GameObject win = new GameObject("Dungeon");
		win.transform.SetParent(ui.transform, false);
		// The window is deactivated before DungeonManager is added, so Unity delays that
		// component's Awake until the door button first activates the window.
		win.SetActive(false);
		List(win.AddComponent<DungeonManager>(), "Prefab/Dungeon/DungeonCell");
		// The rows' buttons named after their row (DoorBtn0.., DetailBtn0..), so that each can be clicked by name.
		Btn(ui, "DungeonBtn", () =>
		{
			win.SetActive(true);
			// Only active cells are returned, in hierarchy order, so with three rows the buttons
			// become DoorBtn0..2 and DetailBtn0..2. The names are set again on every opening.
			DungeonCellManager[] rows = win.GetComponentsInChildren<DungeonCellManager>();
			for (int i = 0; i < rows.Length; i++)
			{
				// Index 0 is the door and index 1 is the detail button because the DungeonCell
				// builder creates DoorBtn before DetailBtn; reordering that builder would swap
				// these names.
				UIButton[] b = rows[i].GetComponentsInChildren<UIButton>();
				b[0].name = "DoorBtn" + i;
				b[1].name = "DetailBtn" + i;
			}
		});
		Btn(win, "DungeonCloseBtn", () => win.SetActive(false));
		TournamentManager tm = UnityEngine.Object.FindObjectOfType<TournamentManager>();
		// The rank button's GameObject, not its UIButton, goes into the manager's field.
		Tables.Set(tm, "m_TournamentRankObj", Btn(tm.gameObject, "TournamentRankBtn", tm.OnClickRankButton).gameObject);
	}

	/// <summary>
	/// Wraps Tables.Button, dropping the label and returning the UIButton component.
	/// </summary>
	static UIButton Btn(GameObject parent, string name, EventDelegate.Callback call)
	{
		UILabel l;
		return Tables.Button(parent, name, call, out l).GetComponent<UIButton>();
	}

	// The screen's m_ListView, its items made from the cell prefab.
	static void List(MonoBehaviour m, string cell)
	{
		CUIListView v = Tables.Kid<CUIListView>(m.gameObject, "m_ListView");
		v.m_ItemPrefab = Resources.Load(cell) as GameObject;
		// The field is set by reflection, so every screen passed in must declare an m_ListView
		// field.
		Tables.Set(m, "m_ListView", v);
	}
}
