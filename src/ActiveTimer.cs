/*
 * Deactivates its GameObject a serialized number of seconds after each enable, first clearing
 * DataManager's m_ItemIconClicked when it is positive.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
public class ActiveTimer : MonoBehaviour
{
    [SerializeField]
    private float time;

    void OnEnable()
    {
        StartCoroutine(C_timer(time));
    }

    IEnumerator C_timer(float time)
    {
        if (CSingleton<DataManager>.Instance.m_ItemIconClicked > 0)
        {
            CSingleton<DataManager>.Instance.m_ItemIconClicked = 0;
        }
        // WaitForSeconds follows Time.timeScale, so a slowed or paused game delays the hide.
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
