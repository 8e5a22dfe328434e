/*
 * Runs the reward roulette panel: filling the slots from game data, spinning, reading the landing
 * slot and applying its reward. OnEnable fills the slots through SetData when the roulette is
 * active. OnClickStartBtn may first require a watched ad, then starts the Rotation coroutine.
 * Rotation slows the panel to a stop, takes the index a slot trigger wrote into
 * DataManager.m_RouletteIdx, and hands it to Result. Result applies the reward and restarts the
 * cooldown display. m_Factor and m_ExecuteRoulette carry the spin state between these steps, and
 * DataManager's timer and PlayerData.RouletteFree decide whether a spin is blocked, free or
 * ad-gated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RouletteManager : MonoBehaviour
{
    public static RouletteManager Instance { get { return instance; } }
    static RouletteManager instance = null;

    /* Var. */
    private Rigidbody m_Rigidbody = null;
    private GetEffect m_Effect = null;
    [SerializeField] private GameObject m_FaceObj = null;
    [SerializeField] private GameObject m_AdObj = null;

    public GameObject m_StartBtn = null;
    public UISprite m_CharacterSprite = null;
    public UILabel[] m_TextLabel = null;
    public GameObject m_RotatePanel = null;
    public UISprite[] m_RewardPath = null;
    public UILabel[] m_RewardMinute = null;

    private List<Roulette> m_RouletteList = new List<Roulette>();
    private ObscuredBool m_ExecuteRoulette = false;
    /// <summary>
    /// Spin strength; it starts at 450 and falls by 5 each frame, so a spin lasts 90 frames.
    /// </summary>
    private ObscuredInt m_Factor = 0;
    /// <summary>
    /// Rotation axis and base rate: 3 degrees per second about z, scaled by m_Factor.
    /// </summary>
    private Vector3 m_Speed = new Vector3(0.0f, 0.0f, 3f);
    /// <summary>
    /// One-based slot index of the last landing; it is kept from the previous spin when no new
    /// index arrives.
    /// </summary>
    private ObscuredInt m_RewardIdx = 0;

    // Use this for initialization
    void Start()
    {
        if (m_Rigidbody == null) { m_Rigidbody = this.m_RotatePanel.GetComponent<Rigidbody>(); }
        m_Effect = IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>();
    }

    void OnEnable()
    {
        if(CSingleton<DataManager>.Instance.m_RouletteActive)
        {
            SoundGM.Instance.CallSound_1();
            // Hides every slot first, so slots beyond the current data list stay hidden.
            for (ObscuredInt i = 0; i < m_RewardPath.Length; i++)
            {
                m_RewardPath[i].gameObject.SetActive(false);
                m_RewardMinute[i].gameObject.SetActive(false);
            }
            SetData();
        }
    }

    void SetData()
    {
        if(m_RouletteList.Count > 0) { m_RouletteList.Clear(); }
        var list = GameDataManager.GetRouletteList();
        // List position i also indexes m_RewardPath and m_RewardMinute, so the data list must not
        // be longer than those arrays.
        for (ObscuredInt i = 0; i < list.Count; i++)
        {
            Roulette data = new Roulette();
            data.NO = list[i];
            data.NAME = GameDataManager.GetRouletteByNo(data.NO).NAME;
            m_RewardPath[i].spriteName = GameDataManager.GetRouletteByNo(data.NO).PATH;
            m_RewardPath[i].gameObject.SetActive(true);
            data.TIME = GameDataManager.GetRouletteByNo(data.NO).TIME;
            data.PATH = m_RewardPath[i].spriteName;
            m_RewardMinute[i].text = CSingleton<StringManager>.Instance.Concat(data.TIME.ToString(), "min");
            m_RewardMinute[i].gameObject.SetActive(true);
            // A reward with zero or negative minutes shows no duration label.
            if(data.TIME <= 0)
            {
                m_RewardMinute[i].gameObject.SetActive(false);
            }
            m_RouletteList.Add(data);

        }

        // 기본 셋팅
        SetCharacterState(false);
        SetFaceAdObj();
        // Restores full spin strength for the next spin.
        m_Factor = 450;
    }

    IEnumerator Timer()
    {
        // The loop ends only when m_RouletteTimer reaches zero or below. Nothing in this method
        // lowers it; it only redraws the label each frame from the itemtimer split.
        while (CSingleton<DataManager>.Instance.m_RouletteTimer > 0)
        {
            var times = IdleGameManager.Instance.m_Timer.itemtimer((int)CSingleton<DataManager>.Instance.m_RouletteTimer);
            ObscuredString str = CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.SetZero(times[0], 1), ":", CSingleton<StringManager>.Instance.SetZero(times[1], 1));
            m_TextLabel[0].text = ((string)str);
            yield return null;
        }
        CSingleton<DataManager>.Instance.m_RouletteTimer = 0;
        SetCharacterState(false);
        SetFaceAdObj();
    }

    IEnumerator Rotation()
    {
        while (m_Factor > 0)
        {
            // The decrement happens before the rotate, so the per-frame step is 3 * deltaTime *
            // factor for factors 445 down to 0. At 60 fps the first frame turns about 22 degrees.
            m_Factor -= 5;
            m_Rigidbody.transform.Rotate(m_Speed * Time.unscaledDeltaTime * m_Factor);
            yield return null;
        }
        m_Rigidbody.freezeRotation = true;
        // Zero means no slot trigger reported a landing, so the previous reward index is reused.
        if (CSingleton<DataManager>.Instance.m_RouletteIdx > 0)
        {   m_RewardIdx = CSingleton<DataManager>.Instance.m_RouletteIdx;   }
        
        Result(m_RewardIdx);
    }

    void Result(ObscuredInt index)
    {
        ObscuredInt idx = index;
        // Slots are one-based, so index 3 reads the third entry of m_RouletteList.
        ObscuredInt item_no = m_RouletteList[idx - 1].NO;

        // Items 19 and 20 pass 0 as the reward flag and all others pass 1.
        ObscuredInt rs = (item_no == 19 || item_no == 20) ? 0 : 1;
        GameDataManager.UpdateMission(4, "W", () =>{
            m_Effect.RouletteReward(m_RouletteList, m_RewardIdx, rs, () => {

                if(CSingleton<PlayerData>.Instance.RouletteFree > 1)
                {
                    // After the first spin, each reward starts a 1800-unit cooldown before the
                    // next spin is allowed.
                    CSingleton<DataManager>.Instance.m_RouletteTimer = 1800;
                    m_Factor = 450;
                }
                else
                {
                    m_Factor = 450;
                }

                // TIME is in minutes, matching the "min" label, so 5 becomes 300 for the item
                // calls.
                ObscuredFloat time = m_RouletteList[idx - 1].TIME * 60;

                switch (item_no)
                {
                    case 1: case 3: case 8: case 13: Item.Instance.Item_AutoSkill(time); break;
                    case 2: case 4: case 9: case 14: Item.Instance.Item_AutoLvUp(time); break;
                    case 5: case 10: case 15: Item.Instance.Itemx2_power(time); break;
                    case 6: case 11: case 16: Item.Instance.Itemx2_gold(time); break;
                    case 7: case 12: case 17: Item.Instance.Itemx2_ingredient(time); break;
                    case 18: Item.Instance.PlusGameSpeed(time, false); break;
                }

                CSingleton<TimeManager>.Instance.StartRouletteTimer();
                SetCharacterState(false);
                SetFaceAdObj();
            });
        });
    }

    private void SetFaceAdObj()
    {
        // The countdown coroutine runs only when spins beyond the first have been used and a
        // cooldown is pending.
        if ((CSingleton<PlayerData>.Instance.RouletteFree > 1) && (CSingleton<DataManager>.Instance.m_RouletteTimer > 0))
        {
            StartCoroutine(Timer());
        }
        
        // With spins already used, an active cooldown shows the face and no cooldown shows the ad
        // prompt. Before any spin, the face is shown.
        if ( CSingleton<PlayerData>.Instance.RouletteFree > 0 )
        {
            if (CSingleton<DataManager>.Instance.m_RouletteTimer > 0)
            {
                m_AdObj.SetActive(false);
                m_FaceObj.SetActive(true);
            }
            else
            {
                m_AdObj.SetActive(true);
                m_FaceObj.SetActive(false);
            }
        }
        else
        {
            m_FaceObj.SetActive(true);
            m_AdObj.SetActive(false);
        }
    }

    private void SetCharacterState(ObscuredBool spinning)
    {
        m_ExecuteRoulette = spinning;
        // Label 0 holds the cooldown text while idle, and label 1 replaces it while spinning.
        m_TextLabel[0].gameObject.SetActive(!spinning);
        m_TextLabel[1].gameObject.SetActive(spinning);
        m_CharacterSprite.spriteName = (spinning) ? "roullette_face2" : "roullette_face1";
    }

    public void OnClickStartBtn()
    {
        // Ignores presses while a spin runs or a cooldown is pending.
        if (m_ExecuteRoulette || CSingleton<DataManager>.Instance.m_RouletteTimer > 0) { return; }

        System.Action action = () => {
            CSingleton<PlayerData>.Instance.RouletteFree++;
            StartCoroutine(Rotation());

            // Clears the previous landing index so Rotation only uses a slot hit from this spin.
            CSingleton<DataManager>.Instance.m_RouletteIdx = 0;
            SetCharacterState(true);
        };

        // The first spin is free; after that each spin waits for the ad callback and starts only
        // if the ad was watched.
        if (CSingleton<PlayerData>.Instance.RouletteFree > 0)
        {
            CSingleton<AdvertisementManager>.Instance.ExecuteAdvertisement((ObscuredBool watched) => {
                if (watched) action();
            });
        }
        else
        {
            action();
        }
    }

    public void Hide()
    {
        // The panel cannot be closed mid-spin.
        if (m_ExecuteRoulette) { return; }
        this.gameObject.SetActive(false);
    }
}
