/*
 * Draws one row of the group ranking list from a dictionary built by the group manager. It reads
 * the keys rank, user_id, nation, stage and mine, and a missing key throws on lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentTeamRankByGroupCellManager : MonoBehaviour {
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
    private UISprite m_NationSprite;
    [SerializeField]
    private UILabel m_UserIdLabel;
    [SerializeField]
    private UILabel m_StageLabel;
    [SerializeField]
    private UISprite m_Background;
    
    /// <summary>
    /// Each call sets the rank display, name, nation, stage and background, so a reused cell shows
    /// the new row.
    /// </summary>
    public void SetData(Dictionary<string,string> dict)
    {
        ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger("" + dict["rank"]);
        {
            // Ranks above 3, and 0 from an unparsable value, show the number. Ranks 1 to 3
            // get the medal sprite from GetMedalPath.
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

        // The name label shows the user_id value, and SetLabelForDot receives the same text.
        m_UserIdLabel.text = ("" + dict["user_id"]).ToString();
        TournamentManager.Instance.SetLabelForDot(m_UserIdLabel, ("" + dict["user_id"]).ToString());
        m_NationSprite.spriteName = ("" + dict["nation"]).ToString();
        m_NationSprite.MakePixelPerfect();
        m_NationSprite.transform.localScale = new Vector2(0.45f, 0.45f);
        m_StageLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), ("" + dict["stage"]).ToString());

        StringManager sm = CSingleton<StringManager>.Instance;

        // A positive mine value gives the viewer's own row the brighter background, with channels
        // 163, 77 and 48 out of 255. Every other row gets 75, 39 and 28.
        ObscuredInt mine = sm.StringToInteger(dict["mine"]);
        if (0 < mine)
        {
            m_Background.color = new Color(163f / 255f, 77f / 255f, 48f / 255f);
        }
        else
        {
            m_Background.color = new Color( 75f / 255f, 39f / 255f,  28f / 255f);
        }
    }
}
