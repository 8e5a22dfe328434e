// The random relics' table (Resources/Data/relic.csv): level cap, key cost per level and the gem-paid evolution every few levels.
using System.Collections.Generic;

public class RelicAbility : CSingleton<RelicAbility>
{
    /// <summary>
    /// Rows by relic number (column 0), built on the first Row call; a repeated number keeps the
    /// later row.
    /// </summary>
    Dictionary<int, string[]> m_Rows;

    string[] Row(int no)
    {
        if (m_Rows == null)
        {
            m_Rows = new Dictionary<int, string[]>();
            foreach (var r in GameDataManager.Table("relic")) m_Rows[GameDataManager.Int(r[0])] = r;
        }
        string[] row;
        return m_Rows.TryGetValue(no, out row) ? row : null;
    }

    /// <summary>
    /// The player's saved level for relics 1 to 26; any other number gives 0.
    /// </summary>
    internal static int Level(int no)
    {
        PlayerData p = PlayerData.Instance;
        switch (no)
        {
            case 1: return p.Relic1; case 2: return p.Relic2; case 3: return p.Relic3; case 4: return p.Relic4;
            case 5: return p.Relic5; case 6: return p.Relic6; case 7: return p.Relic7; case 8: return p.Relic8;
            case 9: return p.Relic9; case 10: return p.Relic10; case 11: return p.Relic11; case 12: return p.Relic12;
            case 13: return p.Relic13; case 14: return p.Relic14; case 15: return p.Relic15; case 16: return p.Relic16;
            case 17: return p.Relic17; case 18: return p.Relic18; case 19: return p.Relic19; case 20: return p.Relic20;
            case 21: return p.Relic21; case 22: return p.Relic22; case 23: return p.Relic23; case 24: return p.Relic24;
            case 25: return p.Relic25; case 26: return p.Relic26;
        }
        return 0;
    }

    /// <summary>
    /// A cell as an int, 0 when the relic has no row: column 1 is the cap, 2 the keys per level, 3
    /// the evolution step, 4 the gems per evolution.
    /// </summary>
    int Col(int no, int col) { string[] r = Row(no); return r == null ? 0 : GameDataManager.Int(r[col]); }

    /// <summary>Gems to evolve at each evolution level (a multiple of the step, below the cap); 0 means the next level costs keys.</summary>
    public int CostEvolution(int no)
    {
        int lv = Level(no), step = Col(no, 3);
        // With step 5, cap 30 and 100 in column 4, level 10 costs 100 × 2 = 200 gems; level 12,
        // level 30 or a step of 0 give 0.
        return step > 0 && lv > 0 && lv % step == 0 && lv < Col(no, 1) ? Col(no, 4) * (lv / step) : 0;
    }

    /// <summary>
    /// Column 2 of 50 at level 3 costs 50 × 4 = 200 keys; the product is taken in double, not int.
    /// </summary>
    public double CostRelic(int no) { return (double)Col(no, 2) * (Level(no) + 1); }

    public RelicInfo Get_RelicInfo(int no)
    {
        // Level 12 with step 5 shows "relic_star2"; MaxFlag is set at or above the cap.
        int lv = Level(no), step = Col(no, 3);
        return new RelicInfo
        {
            Number = no,
            MaxLv = Col(no, 1),
            PrintLv = lv,
            MaxFlag = lv >= Col(no, 1),
            ImgName = "relic_star" + (step > 0 ? lv / step : 0),
            RelicName = Row(no) == null ? string.Empty : Row(no)[5]
        };
    }
}
