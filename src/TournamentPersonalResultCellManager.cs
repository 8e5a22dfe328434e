/*
 * Fills one row of the personal tournament result list from a string dictionary holding rank,
 * alias, nation, stage and user_id. The list view's item callback calls SetData each time the row
 * is reused for another index, so every field is set again on each call.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TournamentPersonalResultCellManager : MonoBehaviour
{
	// ------------------------------------------- [UnityEditor] ------------------------------------------- //
	[SerializeField] private GameObject	m_RankLabelObj;		// 랭킹 라벨 오브젝트
	[SerializeField] private UILabel	m_RankLabel;		// 랭킹 라벨
	[SerializeField] private GameObject	m_RankSpriteObj;	// 랭킹 스프라이트 오브젝트
	[SerializeField] private UISprite	m_RankSprite;		// 랭킹 스프라이트(Gold, Silver, Bronze)
	[SerializeField] private UISprite	m_NationSprite;		// 국가 스프라이트
	[SerializeField] private UILabel	m_UserIdLabel;		// 유저 아이디 라벨
	[SerializeField] private UILabel	m_StageLabel;		// 스테이지 라벨
	[SerializeField] private UISprite	m_Background;		// 백그라운드
	// ------------------------------------------- [Method] ------------------------------------------- //
	#region Set Data
	public void SetData(Dictionary<string, string> dict)
	{
		ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger(dict["rank"].ToString());
		// Ranks 1 to 3 get a medal sprite and hide the number. Every other value, including 0 or a
		// negative, shows the number as text. For example, rank 5 shows "5" and rank 2 shows a
		// medal.
		if (rank > 3 || rank < 1)
		{
			m_RankLabelObj.SetActive(true);
			m_RankLabel.text = rank.ToString();
			m_RankSpriteObj.SetActive(false);
		}
		else
		{
			m_RankLabelObj.SetActive(false);
			m_RankSpriteObj.SetActive(true);
			m_RankSprite.spriteName = TournamentManager.Instance.GetMedalPath(rank);
			m_RankSprite.MakePixelPerfect();
			// The fixed scale is set after MakePixelPerfect, so the shrink applies on top of the
			// sprite's native size.
			m_RankSprite.transform.localScale = new Vector2(0.8f, 0.8f);
		}
		m_UserIdLabel.text		= dict["alias"].ToString();
		// 길이 5 이상 시 "~" 붙임
		TournamentManager.Instance.SetLabelForDot(m_UserIdLabel, dict["alias"].ToString());
		m_NationSprite.spriteName = dict["nation"].ToString();
		m_NationSprite.MakePixelPerfect();
		m_NationSprite.transform.localScale = new Vector2(0.45f, 0.45f);
		m_StageLabel.text		= string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), dict["stage"].ToString());
		// The signed-in player's own row gets a lighter background, and every other row uses the
		// darker one.
		if (CSingleton<StringManager>.Instance.Compare(CSingleton<PlayerData>.Instance.id, dict["user_id"].ToString()))	// 본인
		{
			// A34D30
			m_Background.color = new Color(163.0f / 255.0f, 77.0f / 255.0f, 48.0f / 255.0f);
		}
		else
		{
			// 4B271C
			m_Background.color = new Color(75.0f / 255.0f, 39.0f / 255.0f, 28.0f / 255.0f);
		}
	}
	#endregion
}
