/*
 * Draws one row of the team ranking list and stores a team index for its find button. SetData
 * reads idx, rank, team_name, name_idx, stage and my_team from the row dictionary. Rank picks a
 * medal sprite for 1 to 3 or a number otherwise, team_name and name_idx build the team label, and
 * a positive my_team brightens the background. OnClickFindButton later passes the stored index to
 * the stored action.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentTeamRankCellManager : MonoBehaviour {
    //Widget
    [SerializeField]
    private GameObject m_RankLabelObj;
    [SerializeField]
    private UILabel m_RankLabel;
    [SerializeField]
    private GameObject m_RankSpriteObj;
    [SerializeField]
    private UISprite m_RankSprite;
    
    [SerializeField]
    private UILabel m_TeamIdLabel;
    [SerializeField]
    private UILabel m_StageLabel;
    [SerializeField]
    private UISprite m_Background;

    /// <summary>
    /// Kept when the cell is reused: SetData replaces it only when it is given a non-null action.
    /// </summary>
    private System.Action<ObscuredInt> m_Action;
    private ObscuredInt m_Index = 0;

    public void SetData(ObscuredInt idx, Dictionary<string,string> dict, System.Action<ObscuredInt> action = null)
    {
        // The stored index comes from the dictionary's idx entry, not from the idx parameter.
        m_Index = CSingleton<StringManager>.Instance.StringToInteger(dict["idx"]);
        if(null != action)
        {
            m_Action = action;
        }

        ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger(dict["rank"]);
        {
            // Ranks above 3, and 0 from an unparsable value, show the number. Ranks 1 to 3 show a medal.
            if (3 < rank || rank < 1)
            {
                m_RankLabelObj.SetActive(true);
                m_RankLabel.text = "" + rank;
                m_RankSpriteObj.SetActive(false);
            }
            else
            {
                m_RankLabelObj.SetActive(false);
                m_RankSpriteObj.SetActive(true);
                m_RankSprite.spriteName = TournamentManager.Instance.GetMedalPath(rank);
                m_RankSprite.MakePixelPerfect();
                m_RankSprite.transform.localScale = new Vector2(0.8f, 0.8f);
            }
        }

        ObscuredString continentKey = string.Empty;
        // Uses the same five continent keys as the group screen, and other values leave
        // continentKey empty.
        switch (("" + dict["team_name"]).ToString())
        {
            case "asia":
                continentKey = "str_option_language_asia";
                break;
            case "america":
                continentKey = "str_option_language_america";
                break;
            case "africa":
                continentKey = "str_option_language_africa";
                break;
            case "oceania":
                continentKey = "str_option_language_oceania";
                break;
            case "europe":
                continentKey = "str_option_language_europe";
                break;            
        }

        ObscuredString team = string.Format(CSingleton<StringManager>.Instance.GetString("str_tournament_team"), CSingleton<StringManager>.Instance.StringToInteger(dict["name_idx"]));

        // Joins the localized continent name, a space, and the team text inside a color tag that
        // [-] closes, for example "<asia name> [tag]<team 3 text>[-]".
        ObscuredString total = CSingleton<StringManager>.Instance.GetString(continentKey) + " "+"[8C8C8CFF]" + team+"[-]";
        m_TeamIdLabel.text = total;
        m_StageLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), ("" + dict["stage"]).ToString());

        StringManager sm = CSingleton<StringManager>.Instance;

        // A positive my_team gives the brighter background (163, 77, 48 out of 255), and other
        // rows get 75, 39, 28.
        ObscuredInt mine = sm.StringToInteger(dict["my_team"]);
        if (0 < mine)
        {
            m_Background.color = new Color(163f / 255f, 77f / 255f, 48f / 255f);
        }
        else
        {
            m_Background.color = new Color(75f / 255f, 39f / 255f, 28f / 255f);
        }
    }

    /// <summary>
    /// Does nothing until SetData has received an action.
    /// </summary>
    public void OnClickFindButton()
    {
        if(null != m_Action)
        {
            m_Action(m_Index);
        }
    }

}
