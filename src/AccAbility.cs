// Accessory abilities: the sum, over the owned accessories of a class's part, of those with the given ability.
using System.Collections.Generic;

public class AccAbility : CSingleton<AccAbility>
{
    static readonly float[] LevelScale = { 1f, 1.1f, 1.3f, 1.6f, 2f };

    /// <summary>Class letter K,S,A,W,D (= accessory part 1..5); the result is a fraction (5% = 0.05), scaled by level as the accessory screen shows it.</summary>
    public float Get_Ability(string job, int id)
    {
        int accNo = string.IsNullOrEmpty(job) ? 0 : "KSAWD".IndexOf(job) + 1;
        float sum = 0f;
        foreach (Dictionary<string, int> d in GameDataManager.GetUserAccessoryDataByType(accNo))
        {
            Accessary a = GameDataManager.GetAccessaryByAccNo(d["set_no"], accNo);
            if (a.AB == id)
                sum += a.VALUES * LevelScale[System.Math.Max(1, System.Math.Min(d["lv"], 5)) - 1] / 100f;
        }
        return sum;
    }
}
