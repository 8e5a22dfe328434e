// Wardrobe cell for a weapon (owned up to the class's weapon level) or a weapon costume (owned when its bit is in the class's CSword mask).
using UnityEngine;

public class ClosetSwordCell : ClosetCell
{
    public void Set_cell(string job, int idx)
    {
        PlayerData pd = PlayerData.Instance;
        Show(job, idx, false, DataManager.Instance.m_NormalSwordAtlas, SwordDataManager.Instance.Get_SpriteName(job, idx),
            idx > ByJob(job, pd.KSwordLV, pd.SSwordLV, pd.ASwordLV, pd.WSwordLV, pd.DSwordLV));
    }

    /// <summary>idx is the costume's place in the closet costume list.</summary>
    public void Set_cell(string job, string sprite, int idx)
    {
        PlayerData pd = PlayerData.Instance;
        int bit = GameDataManager.GetCostumeSwordListForCloset()[idx].BIT_NO;
        Show(job, idx, true, DataManager.Instance.m_ShopSwordAtlas, sprite,
            (ByJob(job, pd.CSwordK, pd.CSwordS, pd.CSwordA, pd.CSwordW, pd.CSwordD) & bit) == 0);
    }

    protected override void Pick(Closet closet)
    {
        closet.Set_RingSwordEf(m_Job, gameObject);
        if (m_Costume)
        {
            Costume c = GameDataManager.GetCostumeSwordListForCloset()[m_Idx];
            closet.Set_Bot(c.NAME, c.ABILITY, string.Empty);
        }
        else
            closet.Set_Bot(StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName(m_Job, m_Idx)), string.Empty, string.Empty);
        closet.Set_Button("sword", m_Job, m_Idx, m_Costume);
    }
}
