/*
 * Sets up one story-book row from its index, showing either the prologue or the stage that is a
 * multiple of 500. The row locks, showing a lock sprite and disabling its collider, when the
 * player's best stage is below that stage. Clicks reach the stored callback only while the
 * collider is enabled.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TrialTopStoryBookCell : MonoBehaviour {

    public UILabel m_TitleLabel;
    public UISprite m_StoryImage;

    private BoxCollider m_Collider;
    private ObscuredInt m_Idx = 0;

    public void SetData(int idx, System.Action<ObscuredInt> action)
    {
        if(action != null) { m_Action = action; }

        m_Idx = idx;

        m_Collider = this.GetComponent<BoxCollider>();
        ObscuredInt stage = 0;
        ObscuredString path = "trial_";
        if(idx == 0)
        {
            m_TitleLabel.text = CSingleton<StringManager>.Instance.GetString("popup_story_book_prologue");
            m_StoryImage.spriteName = "prologue";
        }
        else if(idx > 0)
        {
            // Row 2 gives stage 1000, titled with 1000, and uses sprite "trial_100".
            stage = idx * 500;
            m_TitleLabel.text = CSingleton<StringManager>.Instance.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), (int)stage);
            path = CSingleton<StringManager>.Instance.Concat(path, ((int)stage / 10).ToString());
            m_StoryImage.spriteName = CSingleton<StringManager>.Instance.Concat("trial_", ((int)stage / 10).ToString());
        }

        // The prologue has stage 0, so it is locked only if BestStage is negative.
        if(CSingleton<PlayerData>.Instance.BestStage < stage)
        {
            m_StoryImage.spriteName = "lock";
            m_Collider.enabled = false;
            m_StoryImage.MakePixelPerfect();
        }
        else
        {
            m_Collider.enabled = true;
            m_StoryImage.width = 145;
            m_StoryImage.height = 145;
        }
    }

    private System.Action<ObscuredInt> m_Action = null;

    public void OnClickCell()
    {
        if (m_Collider.enabled)
        {
            // Reports the row index times 50, which equals the stage over 10 and matches the
            // sprite suffix. For example, row 2 reports 100.
            if(m_Action != null) { m_Action(m_Idx * 50); }
        }
    }
}
