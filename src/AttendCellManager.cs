/*
 * Fills one cell of the 20-day attendance list. It picks a jewel ("D") or trophy ("H") reward from
 * the cell index and adds a bonus that grows every 20 attendance levels. It then sets the check
 * and focus icons from PlayerData's AttendLV and from whether AttendDate equals ServerSource's
 * integer date for today. Cell state therefore changes only after the claim in AttendManager
 * updates those two values.
 */
using UnityEngine;

public class AttendCellManager : MonoBehaviour
{
    [SerializeField] private UILabel m_IndexLabel = null;
    [SerializeField] private UISprite m_RewardIcon = null;
    [SerializeField] private UILabel m_RewardCntLabel = null;
    [SerializeField] private GameObject m_FocusIcon = null;
    [SerializeField] private GameObject m_CheckIcon = null;

    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt step_dia = 0;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt step_honor = 0;

    /// <summary>
    /// idx is zero-based. In bands 0-4 and 10-14, odd display numbers (idx+1) give jewels and even
    /// ones give trophies; in bands 5-9 and 15+ this is reversed. For example, idx 0 gives D 30,
    /// idx 1 gives H 6, idx 5 gives D 60 and idx 6 gives H 12.
    /// </summary>
    public void SetData(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx, System.Action callback = null)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt reward_cnt = 0;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString reward_type = string.Empty;

        if (idx < 5)
        {
            if ((idx + 1) % 2 == 0)
            {
                reward_type = "H";
                reward_cnt = 6;
            }
            else
            {
                reward_type = "D";
                reward_cnt = 30;
            }
        }
        else if (idx < 10)
        {
            if ((idx + 1) % 2 == 0)
            {
                reward_type = "D";
                reward_cnt = 60;
            }
            else
            {
                reward_type = "H";
                reward_cnt = 12;
            }
        }
        else if (idx < 15)
        {
            if ((idx + 1) % 2 == 0)
            {
                reward_type = "H";
                reward_cnt = 20;
            }
            else
            {
                reward_type = "D";
                reward_cnt = 100;
            }
        }
        else
        {
            if ((idx + 1) % 2 == 0)
            {
                reward_type = "D";
                reward_cnt = 150;
            }
            else
            {
                reward_type = "H";
                reward_cnt = 30;
            }
        }

        // Integer division gives one bonus step per 20 attendance levels. For example, AttendLV 45
        // gives step 2, so idx 0 pays 30 + 2*30 = 90 jewels and idx 1 pays 6 + 2*6 = 18 trophies.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt step = CSingleton<PlayerData>.Instance.AttendLV / 20;

        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt diaAmount = step * 30;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt honorAmount = step * 6;

        if (CSingleton<StringManager>.Instance.Compare(reward_type, "D"))
        {
            reward_cnt += diaAmount;
        }
        else
        {
            reward_cnt += honorAmount;
        }

        m_IndexLabel.text = (idx + 1).ToString();

        UIAtlas atlas = null;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString spriteName = string.Empty;

        if (CSingleton<StringManager>.Instance.Compare(reward_type, "H"))
        {
            atlas = Resources.Load("Atlas/Passive", typeof(UIAtlas)) as UIAtlas;
            spriteName = "trophy_icon";
        }
        else
        {
            atlas = Resources.Load("Atlas/UIAtlas", typeof(UIAtlas)) as UIAtlas;
            spriteName = "jewel";
        }

        m_RewardIcon.atlas = atlas;
        m_RewardIcon.spriteName = spriteName;
        m_RewardIcon.MakePixelPerfect();

        // The label shows the final count including the step bonus, comma-formatted.
        m_RewardCntLabel.text = CSingleton<StringManager>.Instance.AddComma(reward_cnt);

        CodeStage.AntiCheat.ObscuredTypes.ObscuredInt attendLv = CSingleton<PlayerData>.Instance.AttendLV;

        // When today's claim is already recorded, the display is based on the last claimed day
        // (AttendLV - 1), so that day stays checked and no cell is focused. For example, AttendLV
        // 21 gives 20 % 20 = 0, so only idx 0 is checked.
        if (CSingleton<PlayerData>.Instance.AttendDate == CSingleton<ServerSource>.Instance.GetDateToInt())
        {
            // At level 0 there is no claimed day to show, and returning here leaves both icons
            // exactly as they were.
            if (attendLv < 1)
                return;

            attendLv -= 1;
            attendLv %= 20;

            m_FocusIcon.SetActive(false);

            if (idx <= attendLv)
            {
                m_CheckIcon.SetActive(true);
            }
            else
            {
                m_CheckIcon.SetActive(false);
            }

            m_FocusIcon.SetActive(false);

            return;
        }
        else
        {
            // When today is not yet claimed, cells before attendLv are checked and the cell at
            // attendLv is focused as the next claim. For example, AttendLV 21 gives 1, so idx 0 is
            // checked and idx 1 is focused.
            attendLv %= 20;

            if (idx < attendLv)
            {
                m_CheckIcon.SetActive(true);
            }
            else
            {
                m_CheckIcon.SetActive(false);
            }

            if (idx == attendLv)
            {
                m_FocusIcon.SetActive(true);
            }
            else
            {
                m_FocusIcon.SetActive(false);
            }
        }
    }
}
