// The weapon table (Resources/Data/sword.csv): row lv holds the success rate of reaching lv and what crafting lv+1 costs.
using System;
using System.Collections.Generic;

public class SwordDataManager : CSingleton<SwordDataManager>
{
    List<string[]> m_List;

    List<string[]> Rows { get { return m_List ?? (m_List = GameDataManager.Table("sword")); } }

    int Value(int lv, int col) { return GameDataManager.Int(Rows[Math.Max(0, Math.Min(lv, Rows.Count - 1))][col]); }

    public List<string[]> GetSwordList() { return Rows; }

    public string Get_SpriteName(string job, int idx) { return "sword_" + job + "_" + idx; }

    public string GetSwordName(string job, int idx) { return ArmorDataManager.JobName(job) + " Weapon " + (idx + 1); }

    public float SwordIndex(int lv, string kind) { return Value(lv, 1); }

    public int IngredientIndex(int lv, string kind) { return Value(lv, 2); }

    /// <summary>The 1-based material number of slot 0..3.</summary>
    public int GetIngreNumber(int lv, int slot) { return Value(lv, 3 + slot); }

    public int GetIngreCount(string job, int lv, int slot) { return Value(lv, 7 + slot); }
}
