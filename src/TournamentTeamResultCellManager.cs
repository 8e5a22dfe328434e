/*
 * Fills one row of the team tournament result list from a string dictionary built by the result
 * screen, and sends taps on the row back to that screen. SetData reads the row's team index, rank,
 * continent key, team number, stage and my_team flag. Ranks 1 to 3 show a medal sprite, and any
 * other rank shows the number. OnClickFindButton uses the index and callback stored by SetData, so
 * a tap does nothing until SetData has run.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class TournamentTeamResultCellManager : MonoBehaviour
{
    [SerializeField] private GameObject m_RankLabelObj;
    [SerializeField] private UILabel m_RankLabel;
    [SerializeField] private GameObject m_RankSpriteObj;
    [SerializeField] private UISprite m_RankSprite;
    [SerializeField] private UILabel m_UserIdLabel;
    [SerializeField] private UILabel m_StageLabel;
    [SerializeField] private UISprite m_Background;

    /// <summary>
    /// Callback supplied by the list owner. A null argument to SetData leaves the earlier callback
    /// in place.
    /// </summary>
    private Action<ObscuredInt> m_Action;

    /// <summary>
    /// Team index read from the row's "idx" entry, not the list position. This is the value
    /// OnClickFindButton passes to m_Action.
    /// </summary>
    private ObscuredInt m_Index = 0;

    public void SetData(ObscuredInt idx, Dictionary<string, string> dict, Action<ObscuredInt> action = null) 
    {
        m_Index = CSingleton<StringManager>.Instance.StringToInteger(dict["idx"]);
        if (action != null)
        {
            m_Action = action;
        }

        ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger(dict["rank"].ToString());
        // Ranks 1 to 3 get a medal sprite. Zero, negative values and 4 or above show the number
        // instead, so rank 7 shows "7".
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
            // The medal is first set to its native sprite size and then scaled down to 80 percent.
            m_RankSprite.transform.localScale = new Vector2(0.8f, 0.8f);
        }

        ObscuredString continentString = string.Empty;
        // Any team name other than the five listed leaves continentString empty.
        switch (dict["team_name"].ToString())
        {
            case "asia":
                continentString = "str_option_language_asia";
                break;
            case "america":
                continentString = "str_option_language_america";
                break;
            case "africa":
                continentString = "str_option_language_africa";
                break;
            case "oceania":
                continentString = "str_option_language_oceania";
                break;
            case "europe":
                continentString = "str_option_language_europe";
                break;
        }

        ObscuredString teamCountString = string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_team"), CSingleton<StringManager>.Instance.StringToInteger(dict["name_idx"]));
        // Builds "<continent> <team text>". The team text is wrapped in an NGUI colour tag
        // [8C8C8CFF]…[-], which colours only that part.
        ObscuredString stateString= CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.GetString((string)continentString), " ", "[8C8C8CFF]", (string)teamCountString, "[-]");
        m_UserIdLabel.text = (string)stateString;
        m_StageLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), CSingleton<StringManager>.Instance.StringToInteger(dict["stage"]));

        ObscuredInt myTeam = CSingleton<StringManager>.Instance.StringToInteger(dict["my_team"]);
        // A my_team value above 0 marks the player's own team with the first background colour.
        // Every other row gets the second colour.
        if (myTeam > 0)
        {
            m_Background.color = new Color(0.6392157f, 0.3019608f, 0.1882353f);
        }
        else
        {
            m_Background.color = new Color(0.29411766f, 0.15294118f, 0.10980392f);
        }
    }

    /// <summary>
    /// Does nothing until SetData has supplied a callback.
    /// </summary>
    public void OnClickFindButton()
    {
        if(m_Action != null)
        {
            m_Action(m_Index);
        }
    }
}
