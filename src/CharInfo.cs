// Team-wide figures derived from relics and accessories.
using UnityEngine;

public class CharInfo : CSingleton<CharInfo>
{
    /// <summary>Extra relic keys in percent: the explorer relic (5) gives its level, plus the accessories' ability 49 once it reaches 3/7/10/15/20, as the relic screen shows it.</summary>
    public float KeyPlus()
    {
        int lv = RelicAbility.Level(5);
        float percent = lv;
        int[] need = { 3, 7, 10, 15, 20 };
        string[] jobs = { "K", "S", "A", "W", "D" };
        for (int i = 0; i < need.Length; i++)
            if (lv >= need[i]) percent += Mathf.CeilToInt(AccAbility.Instance.Get_Ability(jobs[i], 49) * 100);
        return percent;
    }
}
