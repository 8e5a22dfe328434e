/*
 * Shows the player's personal tournament result and lets them claim its reward. Each time the
 * panel is enabled, it posts the player's id, stage and join date. It turns the returned rank list
 * into string dictionaries for the list view and fills the group, rank, stage and expected-reward
 * labels. Two seconds later it stops game time. Claiming posts the stored rank, adds the diamonds,
 * honor and relic keys, and after the popup restores time scale and leaves the tournament. The
 * claim uses the rank and stage stored by the fetch, so the fetch must finish first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;

public class TournamentPersonalResultManager : MonoBehaviour
{
	// ------------------------------------------- [UnityEditor] ------------------------------------------- //
	[SerializeField] private UILabel		m_GroupLabel;			// 그룹 스테이지 라벨(~위)
	[SerializeField] private UILabel		m_UserIdLabel;			// 유저 아이디 라벨
	[SerializeField] private UILabel		m_StageLabel;			// 유저 스테이지 라벨
	[SerializeField] private UILabel		m_RewardDiaCntLabel;	// 보상 수이아 라벨
	[SerializeField] private UILabel		m_RewardHonorCntLabel;	// 보상 명예 라벨
	[SerializeField] private UILabel		m_RewardKeyCntLabel;	// 보상 유물 열쇠 라벨
	[SerializeField] private CUIListView	m_ListView;				// 대회 결과 리스트(개인전)
	// ------------------------------------------- [Variables] ------------------------------------------- //
	private List<Dictionary<string,string>> m_RankList	= new List<Dictionary<string, string>>();
	/// <summary>
	/// Set by the result fetch: the claim sends m_MyRank and bases its relic key count on m_Stage.
	/// </summary>
	private ObscuredInt						m_MyRank	= 0;
	private ObscuredInt						m_Stage		= 0;
	// ------------------------------------------- [OnEnable] ------------------------------------------- //
	private void OnEnable()
	{
		SetNetwork();
	}
	#region Network
	private void SetNetwork()
	{
		GetRank(root => 
		{
			m_GroupLabel.text		= "[" + root["my_team"].Value + CSingleton<StringManager>.Instance.GetString("str_tournament_group") + "] " + "Ranking." + root["my_rank"].Value;
			m_MyRank				= CSingleton<StringManager>.Instance.StringToInteger(root["my_rank"]);
			m_UserIdLabel.text		= root["my_id"].Value;
			m_StageLabel.text		= string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), root["my_stage"].Value);
			var reward				= GameDataManager.GetTournamentPersonalRewardByGroup(m_MyRank);
			ObscuredInt multiple	= root["multiple"].AsInt;
			ObscuredInt cntDia		= reward["dia"];
			ObscuredInt cntHonor	= reward["honor"];
			// The shown rewards double when event 3 is active or the server's multiple is above 1.
			// For example, a 100 diamond reward with multiple 2 shows 200.
			if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) == true || multiple > 1)		// x2 event
			{
				cntDia *= 2;
				cntHonor *= 2;
			}
			m_RewardDiaCntLabel.text	= CSingleton<StringManager>.Instance.AddComma(cntDia);
			m_RewardHonorCntLabel.text	= CSingleton<StringManager>.Instance.AddComma(cntHonor);
			// 유물 열쇠
			ObscuredInt stage			= CSingleton<StringManager>.Instance.StringToInteger(root["my_stage"].Value);
			m_Stage						= stage;
			RelicKeyCalculate rkc		= new RelicKeyCalculate();
			ObscuredFloat keyPercent	= CSingleton<CharInfo>.Instance.KeyPlus();						// 이벤트, 이벤트 풀
			// Keys are the stage base times (1 + keyPercent / 100). A base of 1000 with keyPercent
			// 20 gives a bonus of 200 and a total of 1200, or 2400 when doubled.
			ObscuredDouble bonus		= rkc.RelicCaculate(stage) * (keyPercent / 100f);
			ObscuredDouble totalKey		= rkc.RelicCaculate(stage) + bonus;
			if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) == true || multiple > 1)		// x2 event
			{
				totalKey *= 2;
			}
			m_RewardKeyCntLabel.text	= IdleGameManager.Instance.abcprint.Calcul(totalKey);
			// List On
			Action<int, GameObject> update_tournament_rank = (idx, obj) =>
			{
				TournamentPersonalResultCellManager manager = obj.GetComponent<TournamentPersonalResultCellManager>();
				manager.SetData(m_RankList[idx]);
			};
			// The handlers are assigned with = rather than +=, so enabling the panel again
			// replaces them instead of stacking them.
			m_ListView.OnUpdateItem		= update_tournament_rank;
			m_ListView.OnGetItemCount	= () => { return m_RankList.Count; };
			m_ListView.Init();
 			StartCoroutine(SetTimeScale());
		});
	}
	private IEnumerator SetTimeScale()
	{
		// Game time stops two seconds after the data arrives and stays stopped until the claim's
		// exit action restores it.
		yield return new WaitForSeconds(2.0f);
		if (Time.timeScale > 0)
		{
			Time.timeScale = 0;
		}
	}
	// 유저 개인 토너먼트 랭킹 확인
	/// Rank 페이지 rank
	/// result 페이지 result
	private void GetRank(Action<JSONNode> callback = null)
	{
		// The list is cleared first so that a repeated fetch does not append duplicate rows.
		if (m_RankList.Count > 0)
		{
			m_RankList.Clear();
		}
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("user_id",		CSingleton<PlayerData>.Instance.id);						// 유저 아이디
		wwwForm.AddField("stage",		CSingleton<PlayerData>.Instance.Stage);						// 유저 스테이지(기준점수)
		wwwForm.AddField("join_date",	CSingleton<DataManager>.Instance.m_TournamentJoinDate);		// 타겟팅
		CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/personal_tournament/result/result_tournament.php", wwwForm, (www) =>
		{
			if (www != null && www.error == null)
			{
				var root = JSON.Parse(www.text);
				ObscuredInt res = root["res"].AsInt;
				// The callback runs only when res is positive. A non-positive res logs and shows
				// the block popup. A transport error does neither, so the labels and list stay
				// unfilled.
				if (res > 0)
				{
					for (ObscuredInt i = 0; i < root["rank_list"].Count; i++)
					{
						var row					= root["rank_list"][i];
						Dictionary<string, string> dic	= new Dictionary<string, string>();
						dic["user_id"]			= row["user_id"].Value;
						dic["nation"]			= row["nation"].Value;
						dic["rank"]				= row["rank"].Value;
						dic["stage"]			= row["stage"].Value;
						dic["alias"]			= row["alias"].Value;
						m_RankList.Add(dic);
					}
					if (callback != null) callback(root);
				}
				else
				{
					CLogManager.Log(" Bug user ");
					IdleGameManager.Instance.ShowBlockPopup();
				}
			}
		}, IdleGameManager.Instance.cpopup, true, showPending: true);
	}
	#endregion
	// 보상 목록 팝업 On
	public void OnClickRewardBtn()
	{
		IdleGameManager.Instance.ShowTournamentPersonalRewardList();
	}
	// 보상 받기
	/*
	 * 클라이언트에서 유저 레벨의 숨겨진 계산식(추가)을 통해 유물 열쇠 보상이 계산됨
	 */
	public void OnClickAcquireBtn()
	{
		// Both popup buttons share this action. It resumes time at the enemy's run scale, or at 1
		// when that scale is 0 or less. It then marks the reward as taken, zeroes the remaining
		// time and leaves the tournament.
		var action = (Action)(() =>
		{
			Time.timeScale = Enemy.Instance.RunTimeScale > 0 ? Enemy.Instance.RunTimeScale : 1;
			CSingleton<DataManager>.Instance.m_GetTournamentReward = true;
			CSingleton<DataManager>.Instance.m_RemainTournamentTime = 0;
			TournamentManager.Instance.Exeunt();
		});
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("user_id", 		CSingleton<PlayerData>.Instance.id);					// 유저 아이디
		wwwForm.AddField("rank", 			m_MyRank);												// 랭킹
		wwwForm.AddField("join_date", 		CSingleton<DataManager>.Instance.m_TournamentJoinDate); // 기간

		CSingleton<CNetworkManager>.Instance.POST("http://game-server.example/dungeon/personal_tournament/result/receive_reward.php", wwwForm, (www) =>
		{
			if (www != null && www.error == null)
			{
				var root = JSON.Parse(www.text);
				ObscuredInt res = root["res"].AsInt;
				if (res > 0)
				{
					ObscuredInt multiple	= root["multiple"].AsInt;
					ObscuredInt dia			= root["cnt_dia"].AsInt;
					ObscuredInt honor		= root["cnt_honor"].AsInt;
					// Unlike the preview, the client doubles diamonds and honor only when event 3
					// is active and the server multiple is below 2. With a multiple of 2 or more,
					// the server amounts are used as they are.
					if (multiple < 2 && CSingleton<DataManager>.Instance.GetCurrentEvent(3) == true)		// x2 event
					{
						dia		*= 2;
						honor	*= 2;
					}
					CSingleton<PlayerData>.Instance.SetDia(dia);
					CSingleton<PlayerData>.Instance.Honor += honor;
					// 유물 열쇠
					RelicKeyCalculate rkc		= new RelicKeyCalculate();
					ObscuredFloat keyPercent	= CSingleton<CharInfo>.Instance.KeyPlus();				// 이벤트, 이벤트 풀
					// Keys are recomputed from the stage stored by the last result fetch, with the
					// same doubling rule as the preview.
					ObscuredDouble bonus		= rkc.RelicCaculate(m_Stage) * (keyPercent / 100f);
					ObscuredDouble key			= rkc.RelicCaculate(m_Stage) + bonus;
					if (CSingleton<DataManager>.Instance.GetCurrentEvent(3) == true || multiple > 1)	// x2 event
					{
						key *= 2;
					}
					CSingleton<PlayerData>.Instance.SetKey(key);
					
					IdleGameManager.Instance.Label_Dia_Print();
					IdleGameManager.Instance.Print_Honor();
					IdleGameManager.Instance.Label_Key_Print();
					IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
					// Confirm and close both hide the popup, disable this panel and then run the
					// shared exit action.
					IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_get_reward"), null, null, () =>
					{
						IdleGameManager.Instance.cpopup.Hide();
						gameObject.SetActive(false);
						action();
					}, () =>
					{
						IdleGameManager.Instance.cpopup.Hide();
						gameObject.SetActive(false);
						action();
					});
				}
				else
				{
					CLogManager.Log(" Bug user ");
					IdleGameManager.Instance.ShowBlockPopup();
				}
			}
		}, IdleGameManager.Instance.cpopup, showPending: true);
	}
}
