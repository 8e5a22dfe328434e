using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// A row of MissionManager's lists: a mission's text, its count against the goal and its reward, or ("M") a mileage box, its price and a detail button for what the box holds.
// The get button answers only while the reward waits: the goal reached and not yet taken, or the mileage covering the box (box 1 leads to the shop).
public class MissionItem : MonoBehaviour
{
    public UILabel m_TitleLabel = null;
    public UILabel m_CountLabel = null;
    public UILabel m_RewardLabel = null;
    public UISprite m_RewardIcon = null;
    public UIButton m_GetBtn = null;
    public GameObject m_DetailBtn = null;
    public GameObject m_DoneObj = null;

    private ObscuredInt m_No = 0;
    private ObscuredString m_Type = string.Empty;
    private Action<ObscuredInt, ObscuredString> m_Callback = null;
    private Action<ObscuredInt> m_DetailCallback = null;

    public void SetData(int idx, ObscuredString type, List<Quest> list, Action<ObscuredInt, ObscuredString> callback, Action<ObscuredInt> detailCallback)
    {
        StringManager sm = CSingleton<StringManager>.Instance;
        Quest quest = list[idx];
        bool mileage = sm.Compare(type, "M");
        int cnt = mileage ? (int)CSingleton<DataManager>.Instance.Mileage : quest.CNT;

        m_No = quest.NO;
        m_Type = type;
        m_Callback = callback;
        m_DetailCallback = detailCallback;

        m_TitleLabel.text = sm.GetString(sm.Concat("str_mission_", type, quest.NO.ToString()));
        m_CountLabel.text = sm.Concat(sm.AddComma(cnt), "/", sm.AddComma(quest.GOAL));
        m_RewardIcon.spriteName = mileage ? "mileage_box" : quest.R_TYPE;
        m_RewardLabel.text = mileage ? string.Empty : sm.AddComma(quest.R_CNT);
        m_DoneObj.SetActive(quest.OPEN > 0);
        m_DetailBtn.SetActive(mileage);
        m_GetBtn.enabled = mileage ? quest.NO == 1 || cnt >= quest.GOAL : quest.READY > 0 && quest.OPEN < 1;
    }

    public void OnClickGetBtn()
    {
        SoundGM.Instance.CallSound_1();
        m_Callback(m_No, m_Type);
    }

    public void OnClickDetailBtn()
    {
        m_DetailCallback(m_No);
    }
}
