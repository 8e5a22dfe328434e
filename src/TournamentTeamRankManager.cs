/*
 * Shows the team tournament ranking with a countdown to the tournament's end. Awake starts the
 * countdown. Each enable hides the main object and posts the player's id and join date, plus the
 * current stage while a tournament is being played. It then builds one dictionary per team, fills
 * the group label from the player's own team, shows the list and restarts the countdown. Tapping a
 * row stores that team's index and opens the per-group ranking. The tournament is left when the
 * countdown passes zero or when the player confirms exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;

public class TournamentTeamRankManager : MonoBehaviour
{
	// ------------------------------------------- [UnityEditor] ------------------------------------------- //
	[SerializeField] private UILabel		m_GroupLabel;			// 그룹명
	[SerializeField] private UILabel		m_TimerLabel;			// 대회 종료까지 남은 시간
	[SerializeField] private CUIListView	m_ListView;				// 팀 랭킹 리스트
	[SerializeField] private GameObject		m_MainObj;				// 활성화/비활성화 오브젝트
	[SerializeField] private GameObject		m_ExitButton;			// 나가기 버튼
	[SerializeField] private UILabel		m_TitleLabel;			// 타이틀
	[SerializeField] private UILabel		m_RewardLabel;			// 보상 Description
	// ------------------------------------------- [Var] ------------------------------------------- //
	private List<Dictionary<string, string>> m_RankList = new List<Dictionary<string, string>>();
	private List<ObscuredInt> m_IndexList = new List<ObscuredInt>();
	/// <summary>
	/// Kept so the countdown can be stopped and restarted after each fetch instead of running
	/// twice.
	/// </summary>
	private Coroutine m_StartGameTimeCoroutine;				// 대회 티머 코루틴
	// ------------------------------------------- [Unity Method] ------------------------------------------- //
	private void Awake()
	{
		m_StartGameTimeCoroutine = this.StartCoroutine(GameTimer());	// 대회 끝나는 시간까지 코루틴 결합 & 시작
	}

	// ------------------------------------------- [OnEnable] ------------------------------------------- //
	private void OnEnable()
	{
		// Title Label & Label Color Set
		m_TitleLabel.text		= Regex.Replace(CSingleton<StringManager>.Instance.GetString("str_option_rank").ToString(), " ", string.Empty);
		// [그룹별 특별보상]: 그룹 1등 탄생일 의상 칭호 [18파 확률공개] 1 크리스탈 제공
		string origin			= CSingleton<StringManager>.Instance.GetString("str_growup_reward").ToString();
		// Keeps only the text after the first ']'. For "[A]B" the label gets "B", and pieces after
		// any later ']' are dropped.
		string[] parts			= origin.Split(']');
		m_RewardLabel.text		= parts[1];

		// Obj Off
		m_MainObj.SetActive(false);
		// WWW Interface
		m_ExitButton.SetActive(CSingleton<DataManager>.Instance.m_ExitTournament ? false : true);
		SetNetwork();
	}
	private void SetNetwork()
	{
		GetRankData(() =>
		{
			// Obj On
			m_MainObj.SetActive(true);

			// Timer coroutine
			if (m_StartGameTimeCoroutine != null)
			{
				StopCoroutine(m_StartGameTimeCoroutine);
				m_StartGameTimeCoroutine = this.StartCoroutine(GameTimer());
			}
			else
			{
				m_StartGameTimeCoroutine = this.StartCoroutine(GameTimer());
			}

			// List On
			Action<int, GameObject> update_tournament_rank = (idx, obj) =>
			{
				TournamentTeamRankCellManager manager = obj.GetComponent<TournamentTeamRankCellManager>();
				// Each row reports its team when tapped, and that team's index opens the per-group
				// ranking.
				manager.SetData(idx, m_RankList[idx], (selected_team) =>
				{
					GetRankDataByGroup(selected_team);
				});
			};
			m_ListView.OnUpdateItem += update_tournament_rank;
			m_ListView.OnGetItemCount += () => { return m_RankList.Count; };
			m_ListView.Init();
		});
	}

	// ------------------------------------------- [Network] ------------------------------------------- //
	private void GetRankDataByGroup(ObscuredInt team_idx)
	{
		CSingleton<DataManager>.Instance.m_TeamTournamentTeamIdx = team_idx;
		IdleGameManager.Instance.ShowTournamenetTeamRankByGroup();
	}
	private void GetRankData(Action callback = null)
	{
		if (m_RankList.Count > 0)
		{
			m_RankList.Clear();
		}
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("user_id",			CSingleton<PlayerData>.Instance.id);						// 유저 아이디 (my_team & 기준 점수 찾아옴)
		// The stage is sent only while a tournament is being played.
		if(CSingleton<DataManager>.Instance.m_PlayingTournament == true)
		{
			wwwForm.AddField("stage",			CSingleton<PlayerData>.Instance.Stage);					// 현재 스테이지 (기준 점수)
		}
		wwwForm.AddField("join_date",		CSingleton<DataManager>.Instance.m_TournamentJoinDate);	// 토너먼트 기간 (타겟팅)
		CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/team/rank/rank_tournament.php", wwwForm, (www) =>
		{
			if (www != null && www.error == null)
			{
				var root = JSON.Parse(www.text);
				ObscuredInt res = root["res"].AsInt;
				if (res > 0)
				{
					for (ObscuredInt i = 0; i < root["rank_list"].Count; i++)
					{
						var row = root["rank_list"][i];
						Dictionary<string, string> dic	= new Dictionary<string, string>();
						dic["idx"]						= row["idx"].Value;
						// The rank is the row's position in the server list, not a server field:
						// the third row gets "3".
						dic["rank"]						= (i + 1).ToString();
						dic["team_name"]				= row["team_name"].Value;
						dic["name_idx"]					= row["name_idx"].Value;
						dic["stage"]					= row["stage"].Value;
						dic["my_team"]					= row["my_team"].Value;
						m_RankList.Add(dic);
					}
					SetMyData(root, () =>
					{
						if (callback != null) callback();
					});
				}
				else
				{
					CLogManager.Log(" Bug user ");
					IdleGameManager.Instance.ShowBlockPopup();
				}
			}
		}, IdleGameManager.Instance.cpopup, true, showPending: true);
	}
	private void SetMyData(JSONNode root, Action callback = null)
	{
		var rank_me			= root["rank_me"];
		ObscuredString origin_continent = rank_me["team_continent"].Value;
		// The group label becomes "[continent group] name satellite". The name is looked up from
		// rank_me team_name through GetContinentName, and the satellite text is formatted with the
		// team's name_idx.
		origin_continent	= "[" + origin_continent + " " + CSingleton<StringManager>.Instance.GetString("str_tournament_group")+ "]";		// Front [~~구]
		var continent		= CSingleton<StringManager>.Instance.GetString(GetContinentName(rank_me["team_name"].Value));	// 대륙 문자열
		var satellite		= string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_team"), CSingleton<StringManager>.Instance.StringToInteger(rank_me["name_idx"]));	// 위성
		m_GroupLabel.text = origin_continent + " " + continent + " " + satellite;
		// 내 팀 정보 설정
		TournamentManager.Instance.SetTournamentRank(CSingleton<StringManager>.Instance.StringToInteger(rank_me["rank"].Value));
		if (callback != null) callback();
	}
	// 대륙 Name Return
	private ObscuredString GetContinentName(ObscuredString continent)
	{
		ObscuredString strContinent = string.Empty;
		// Maps a lowercase continent id to its string key; any other value returns string.Empty.
		switch (continent)
		{
			case "asia":
				strContinent = "str_option_language_asia";
				break;
			case "america":
				strContinent = "str_option_language_america";
				break;
			case "africa":
				strContinent = "str_option_language_africa";
				break;
			case "oceania":
				strContinent = "str_option_language_oceania";
				break;
			case "europe":
				strContinent = "str_option_language_europe";
				break;
		}
		return strContinent;
	}
	// ------------------------------------------- [OnDisable] ------------------------------------------- //
	private void OnDisable()
	{
		// The handlers are cleared here because SetNetwork adds them with +=, so each enable
		// starts from empty handlers instead of piling them up.
		m_ListView.OnUpdateItem		= null;
		m_ListView.OnGetItemCount	= null;
	}
	// ------------------------------------------- [Timer] ------------------------------------------- //
	IEnumerator GameTimer()
	{
		// dist is the stored end time minus the current server time. The loop redraws the label
		// every frame while dist is 0 or more, and once dist turns negative it leaves the
		// tournament.
		ObscuredFloat dist = CSingleton<DataManager>.Instance.m_RemainTournamentTime - CSingleton<ServerSource>.Instance.GetCurrentTime();
		while (dist >= 0)
		{
			ObscuredInt[] split = IdleGameManager.Instance.m_Timer.itemtimer(dist);//시간계산 함수
			// The label shows three zero-padded two-digit fields from itemtimer, in index order 2,
			// 0, 1.
			ObscuredString text = CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.SetZero(split[2], 2), ":", CSingleton<StringManager>.Instance.SetZero(split[0], 2), ":", CSingleton<StringManager>.Instance.SetZero(split[1], 2));
			m_TimerLabel.text = text;
			yield return null;
			dist = CSingleton<DataManager>.Instance.m_RemainTournamentTime - CSingleton<ServerSource>.Instance.GetCurrentTime();
		}
		dist = 0;
		TournamentManager.Instance.Exeunt();
	}
	// ------------------------------------------- [Event] ------------------------------------------- //
	// 그룹 찾기
	public void OnClickFindBtn(GameObject obj)		// 들어오는 강제 형변환 되어서 들어옴 UIPanel, error 
	{
		// The button's name is parsed as a 1-based position into m_IndexList. A team index of 0 or
		// less does nothing.
		ObscuredInt tag = CSingleton<StringManager>.Instance.StringToInteger(obj.name);		// 버튼 이름에 idx를 넣어놨음
		ObscuredInt team_idx		= m_IndexList[tag - 1];
		if (team_idx > 0)
		{
			CSingleton<DataManager>.Instance.m_TeamTournamentTeamIdx = team_idx;
			IdleGameManager.Instance.ShowTournamenetTeamRankByGroup();
		}
		else
		{
			return;
		}
	}
	// 나가기 버튼
	public void OnClickExitBtn()
	{
		// 마지막 코드에서 [must be logged in]
		var exitText	= CSingleton<StringManager>.Instance.GetString("str_dungeon_bangchi_exit");
		// The popup body is the second line of the exit string, so that string must contain at
		// least one newline.
		var arrSplit	= exitText.ToString().Split('\n');
		IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
		// Yes hides the popup, leaves the tournament and disables this panel; No and close only
		// hide the popup.
		IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), arrSplit[1], () =>
		{
			IdleGameManager.Instance.cpopup.Hide();
			TournamentManager.Instance.Exeunt();
			gameObject.SetActive(false);
		}, () =>
		{
			IdleGameManager.Instance.cpopup.Hide();
		}, null, () =>
		{
			IdleGameManager.Instance.cpopup.Hide();
		});
	}
	// 설명 버튼
	public void OnClickIntroduceBtn()
	{
		DungeonDetailManager.Instance.Init(DungeonDetailManager.DungeonType.TOURNAMENT_C);
	}
	// 보상버튼
	public void OnClickRewardBtn()
	{
		IdleGameManager.Instance.ShowTournamentTeamRewardList();
	}
	// 새로고침 버튼
	public void OnClickRefreshBtn()
	{
		// Refetches the data. The list resets only after a successful fetch, and the timer and
		// handlers stay as they are.
		GetRankData(() =>
		{
			if (m_ListView != null)
			{
				m_ListView.Reset();
			}
		});
	}
}
