/*
 * When another collider enters this trigger, drops the first eight characters of that collider's
 * tag, parses the rest as an integer and stores it as DataManager's roulette index.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RouletteItemManager : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
    {
		ObscuredString idx_str = col.gameObject.tag;
        ObscuredInt rouIdx = CSingleton<StringManager>.Instance.StringToInteger(idx_str.ToString().Remove(0, 8));
        CSingleton<DataManager>.Instance.m_RouletteIdx = rouIdx;
    }
}
