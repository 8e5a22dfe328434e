// Wardrobe cell for an armor (owned up to the class's armor level) or an armor costume (owned when its bit is in the class's costume mask).
using UnityEngine;

public class ClosetArmorCell : ClosetCell
{
    public void Set_cell(string job, int idx)
    {
        PlayerData pd = PlayerData.Instance;
        Show(job, idx, false, DataManager.Instance.m_NormalArmorAtlas, ArmorDataManager.Instance.Get_SpriteName(job, idx),
            idx > ByJob(job, pd.KWeaponLV, pd.SWeaponLV, pd.AWeaponLV, pd.WWeaponLV, pd.DWeaponLV));
    }

    /// <summary>idx is the costume's place in the closet costume list.</summary>
    public void Set_cell(string job, string sprite, int idx)
    {
        PlayerData pd = PlayerData.Instance;
        int bit = GameDataManager.GetCostumeArmorListForCloset()[idx].BIT_NO;
        Show(job, idx, true, DataManager.Instance.m_ShopArmorAtlas, sprite,
            (ByJob(job, pd.CostumeK, pd.CostumeS, pd.CostumeA, pd.CostumeW, pd.CostumeD) & bit) == 0);
    }

    protected override void Pick(Closet closet)
    {
        closet.Set_RingArmorEf(m_Job, gameObject);
        if (m_Costume)
        {
            Costume c = GameDataManager.GetCostumeArmorListForCloset()[m_Idx];
            closet.Set_Bot(c.NAME, c.ABILITY, string.Empty);
        }
        else
            closet.Set_Bot(StringManager.Instance.GetString(ArmorDataManager.Instance.GetArmorName(m_Job, m_Idx)), ArmorDataManager.Instance.GetComment(m_Job, m_Idx), string.Empty);
        closet.Set_Button("armor", m_Job, m_Idx, m_Costume);
    }
}
