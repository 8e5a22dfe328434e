/*
 * Shows one personal tournament ranking row from a string dictionary. The keys rank, alias,
 * nation, stage and user_id must all be present, or the dictionary indexer throws. Ranks 1 to 3
 * show a medal sprite and all other ranks a number. The row whose user_id matches the local
 * player's id gets a different background color.
 */
using UnityEngine;

public class TournamentPersonalRankCellManager : MonoBehaviour 
{   
    [SerializeField] private GameObject m_RankLabelObj;
    [SerializeField] private UILabel m_RankLabel;
    [SerializeField] private GameObject m_RankSpriteObj;
    [SerializeField] private UISprite m_RankSprite;
    [SerializeField] private UISprite m_NationSprite;
    [SerializeField] private UILabel m_UserIdLabel;
    [SerializeField] private UILabel m_StageLabel;
    [SerializeField] private UISprite m_Background;

    public void SetData(System.Collections.Generic.Dictionary<string, string> dict)
    {   
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt rank = CSingleton<StringManager>.Instance.StringToInteger(dict["rank"].ToString());

        // Ranks outside 1 to 3, including 0 and negatives, use the text label; for example rank 4
        // shows "4", while rank 2 shows the sprite named by GetMedalPath(2).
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
            // The medal is first sized to its sprite's native size and then scaled to 0.8.
            m_RankSprite.MakePixelPerfect();
            m_RankSprite.transform.localScale = new Vector2(0.8f, 0.8f);
        }

        m_UserIdLabel.text = dict["alias"].ToString();
        // SetLabelForDot receives the label after its text is already set to the raw alias,
        // together with that same alias.
        TournamentManager.Instance.SetLabelForDot(m_UserIdLabel, dict["alias"].ToString());
        // The nation value is used directly as a sprite name, sized natively and then scaled to
        // 0.45.
        m_NationSprite.spriteName = dict["nation"].ToString();
        m_NationSprite.MakePixelPerfect();
        m_NationSprite.transform.localScale = new Vector2(0.45f, 0.45f);
        m_StageLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), dict["stage"].ToString());

        // The ids are compared through StringManager.Compare. A match gets the color (163, 77, 48)
        // out of 255 and any other row gets (75, 39, 28).
        if (CSingleton<StringManager>.Instance.Compare(CSingleton<PlayerData>.Instance.id, dict["user_id"].ToString()))
        {
            m_Background.color = new Color(163f/255f, 77f/255f, 48f/255f);
        }
        else
        {
            m_Background.color = new Color(75f/255f, 39f/255f, 28f/255f);
        }
    }
}
