/*
 * Drives one row of the ad list. SetData picks the icon, name, comment and button text from the
 * row index 0 to 3. For rows below 3 on an active object, it also starts a coroutine that shows
 * the row's remaining cooldown from PlayerData every frame. When the countdown reaches zero, the
 * coroutine restores the button text and asks the ads panel and the game manager to refresh. The
 * play button calls the callback from SetData once, and only while that row's cooldown is not
 * running; SetData must run again to supply another callback.
 */
#define ENABLE_LOG

using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdsCellManager : MonoBehaviour
{
    [SerializeField] private UISprite m_IconSprite;

    [SerializeField] private GameObject m_DetailObj;
    [SerializeField] private UILabel m_NameLabel;
    [SerializeField] private UILabel m_CommentLabel;
    [SerializeField] private UILabel m_ButtonLabel;

    /// <summary>
    /// Row index from SetData. Values 0 to 3 select the icon, texts and cooldown field; any other
    /// value leaves the icon and name keys empty and the cooldown at zero.
    /// </summary>
    private ObscuredInt m_Index = 0;

    /// <summary>
    /// Base amounts placed in the first placeholder of the row 0 and row 1 messages. During the
    /// checked event they are shown doubled, so 24 becomes 48 and 6 becomes 12.
    /// </summary>
    private ObscuredInt m_AdDiaCnt = 24;
    private ObscuredInt m_AdHonorCnt = 6;

    /// <summary>
    /// Replaced only when SetData gets a non-null callback, and cleared right after
    /// OnClickPlayButton invokes it.
    /// </summary>
    private Action<ObscuredInt> m_Callback;

    /// <summary>
    /// Kept so a repeated SetData can stop the running countdown before starting a new one;
    /// otherwise two coroutines would write the same label.
    /// </summary>
    private Coroutine m_TimerRoutine;

    public void SetData(ObscuredInt idx, Action<ObscuredInt> callback = null)
    {
        m_Index = idx;

        // A null argument keeps the earlier callback, so a refresh without one does not drop a
        // pending handler.
        if (callback != null)
            m_Callback = callback;

        ObscuredString spriteTxt = string.Empty;

        switch (idx)
        {
            case 0:
                spriteTxt = "play_jewel";
                break;
            case 1:
                spriteTxt = "play_trophy";
                break;
            case 2:
                spriteTxt = "play_item";
                break;
            case 3:
                spriteTxt = "icon20";
                break;
            default:
                break;
        }

        m_IconSprite.spriteName = spriteTxt;
        m_IconSprite.MakePixelPerfect();

        // The detail object is shown only for rows 0 and 1, matching OnClickDetailObj, which
        // ignores higher indices.
        m_DetailObj.SetActive(idx < 2 ? true : false);
        ObscuredString nameTxt = string.Empty;

        switch (idx)
        {
            case 0:
                nameTxt = "str_video_reward";
                break;
            case 1:
                nameTxt = "str_video_reward2";
                break;
            case 2:
                nameTxt = "str_game_speed_3";
                break;
            case 3:
                nameTxt = "str_free_dia";
                break;
            default:
                break;
        }

        m_NameLabel.text = StringManager.Instance.GetString(nameTxt);

        // This one event flag doubles the amounts for rows 0 and 1 and picks which speed text row
        // 2 shows.
        var isEventTime = DataManager.Instance.GetCurrentEvent(4) ? true : false;

        ObscuredString commentTxt = string.Empty;

        switch (idx)
        {
            case 0:
                // Example outside the event: the message gets 24 and DataManager's m_DiaAdCnt
                // unchanged. Inside the event it gets 48 and twice m_DiaAdCnt.
                commentTxt = string.Format(StringManager.Instance.GetString("str_video_message"), isEventTime ? m_AdDiaCnt * 2 : (int)m_AdDiaCnt,
                    isEventTime ? DataManager.Instance.m_DiaAdCnt * 2 : (int)DataManager.Instance.m_DiaAdCnt);
                break;
            case 1:
                commentTxt = string.Format(StringManager.Instance.GetString("str_video_message2"), isEventTime ? m_AdHonorCnt * 2 : (int)m_AdHonorCnt,
                    isEventTime ? DataManager.Instance.m_HonorAdCnt * 2 : (int)DataManager.Instance.m_HonorAdCnt);
                break;
            case 2:
                // The speed text is wrapped between an opening bracket tag and the closing [-], so
                // the label renders it with that markup.
                commentTxt = StringManager.Instance.Concat("[E6961CFF]", isEventTime ? StringManager.Instance.GetString("str_game_speed_5")
                    : StringManager.Instance.GetString("str_game_speed_1"), "[-]");
                break;
            case 3:
                commentTxt = string.Empty;
                break;
            default:
                break;
        }

        m_CommentLabel.text = commentTxt;

        if (idx < 3)
        {
            // StartCoroutine cannot run on an inactive GameObject, so a hidden cell skips the
            // countdown and keeps its earlier button text.
            if (gameObject.activeInHierarchy)
            {
                var time = 0.0f;
                time = GetAdTime(idx);
                if (time > 0.0f)
                {
                    if (m_TimerRoutine != null)
                        StopCoroutine(m_TimerRoutine);
                    m_TimerRoutine = StartCoroutine(AdTimer(idx));
                }
                else
                {
                    m_ButtonLabel.text = StringManager.Instance.GetString("str_video");
                }
            }
        }
        else
            m_ButtonLabel.text = StringManager.Instance.GetString("str_gogo");
    }

    /// <summary>
    /// Reads the remaining time again after every frame instead of counting down locally, so it
    /// follows whatever updates PlayerData. itemtimer splits the seconds into two fields, each
    /// zero-padded to two digits, so {4, 7} shows 04:07. The loop ends once GetAdTime returns zero
    /// or less.
    /// </summary>
    private IEnumerator AdTimer(ObscuredInt idx)
    {
        ObscuredInt[] timers = new ObscuredInt[2] { 0, 0 };

        ObscuredFloat time = GetAdTime(idx);

        while (time > 0.0f)
        {
            timers = IdleGameManager.Instance.m_Timer.itemtimer(time);

            m_ButtonLabel.text = StringManager.Instance.Concat(StringManager.Instance.SetZero(timers[0], 2), ":",
                StringManager.Instance.SetZero(timers[1], 2));

            yield return null;

            time = GetAdTime(idx);
        }

        m_ButtonLabel.text = StringManager.Instance.GetString("str_video");

        if (time <= 0.0f)
        {
            m_ButtonLabel.text = StringManager.Instance.GetString("str_video");
        }

        // The panel is reset only after its first OnEnable has set m_ActiveObj; the ad buttons are
        // then rechecked either way.
        if (AdsManager.Instance != null && AdsManager.Instance.m_ActiveObj)
        {
            AdsManager.Instance.Reset();
        }

        IdleGameManager.Instance.CheckAdsBtnState();
    }

    /// <summary>
    /// Returns the cooldown PlayerData holds for rows 0 to 2. Any other index, including 3, gives
    /// 0, so no countdown starts for it.
    /// </summary>
    private ObscuredFloat GetAdTime(ObscuredInt idx)
    {
        var time = 0.0f;

        switch (idx)
        {
            case 0:
                time = CSingleton<PlayerData>.Instance.ShopRaward;
                break;
            case 1:
                time = CSingleton<PlayerData>.Instance.ShopRaward2;
                break;
            case 2:
                time = CSingleton<PlayerData>.Instance.ShopReward3;
                break;
            default:
                break;
        }

        return time;
    }

    public void OnClickDetailObj()
    {
        // Rows 0 and 1 map to detail indices 1 and 2.
        if (m_Index > 1)
            return;

        IdleGameManager.Instance.OnClickDetailAD(m_Index + 1);
    }

    public void OnClickPlayButton()
    {
        ObscuredBool isRun = false;

        // isRun turns true while the row's cooldown is above zero; such a click is logged and
        // ignored.
        if (m_Index == 0)
        {
            if (CSingleton<PlayerData>.Instance.ShopRaward > 0.0f)
                isRun = true;
        }
        else if (m_Index == 1)
        {
            if (CSingleton<PlayerData>.Instance.ShopRaward2 > 0.0f)
                isRun = true;
        }
        else if (m_Index == 2)
        {
            if (CSingleton<PlayerData>.Instance.ShopReward3 > 0.0f)
                isRun = true;
        }

        // Row 3 and higher indices never invoke the callback here. Because the callback is cleared
        // after use, repeated clicks do nothing until SetData passes a new one.
        if (m_Index < 3)
        {
            if (isRun == false)
            {
                if (m_Callback != null)
                {
                    m_Callback(m_Index);
                    m_Callback = null;
                }
            }
            else
            {
                CLogManager.Log(" Already ad showing ");
                return;
            }
        }
    }
}
