// The armor table (Resources/Data/armor.csv): one row per armor level, shared by the five classes.
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ArmorDataManager : CSingleton<ArmorDataManager>
{
    List<string[]> m_List;

    List<string[]> Rows { get { return m_List ?? (m_List = GameDataManager.Table("armor")); } }

    string[] Row(int idx) { return Rows[Math.Max(0, Math.Min(idx, Rows.Count - 1))]; }

    internal static string JobName(string job)
    {
        switch (job)
        {
            case "K": return "Knight";
            case "S": return "Assassin";
            case "A": return "Archer";
            case "W": return "Wizard";
            default: return "Doctor";
        }
    }

    public List<string[]> GetArmorList() { return Rows; }

    public string Get_SpriteName(string job, int idx) { return "armor_" + job + "_" + idx; }

    /// <summary>A string key; with no localization entry it is shown as it is.</summary>
    public string GetArmorName(string job, int idx) { return JobName(job) + " Armor " + (idx + 1); }

    public string GetComment(string job, int idx) { return "Power +" + Row(idx)[3] + "%  Set +" + Row(idx)[4] + "%"; }

    /// <summary>[0] 1 = gems, 2 = gold; [1] the gem price or the gold exponent.</summary>
    public ObscuredInt[] GetPrice(int idx) { return new ObscuredInt[] { GameDataManager.Int(Row(idx)[1]), GameDataManager.Int(Row(idx)[2]) }; }

    /// <summary>The armor level's bonus in percent: "power" or "set".</summary>
    public float ArmorIndex(int lv, string kind) { return GameDataManager.Float(Row(lv)[kind == "set" ? 4 : 3]); }

    /// <summary>A fresh array: [0] the class's free threshold, [1] the weapon level that frees it instead (0 = none).</summary>
    public ObscuredInt[] Get_Free(string job, int idx)
    {
        string[] v = Row(idx)[5 + "KSAWD".IndexOf(job)].Split(':');
        return new ObscuredInt[] { GameDataManager.Int(v[0]), GameDataManager.Int(v[1]) };
    }
}
