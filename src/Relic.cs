/*
 * Runs the relic screen. It shows levels, bonus percentages and Dia prices for three level-bought
 * relics (Relic1, Relic4, Relic5) at 500 + level × 500 each, and it upgrades the twenty other
 * relics (Relic3, Relic7, Relic9 to Relic26) at RelicAbility prices paid in Dia or Key. New relics
 * come from a saved random order: RPArry holds a permutation of slot ids 0 to 19, persisted in
 * PlayerData.RelicArry as a comma list, and the entry at tempRelicCnt (the number already owned)
 * is granted next for PurchaseValue[tempRelicCnt] Key. When that entry names an owned relic,
 * Shuffle and LineUp rebuild the unbought tail from the still unowned relics in random order.
 * Counters use ObscuredInt from the CodeStage Anti-Cheat Toolkit and are cast to int or double
 * before they are compared.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Single-instance MonoBehaviour. Levels, Dia, Key and the saved order all live in
/// CSingleton&lt;PlayerData&gt;. This component keeps only display references, the working arrays
/// RPArry and remain, and the cached count tempRelicCnt.
/// </summary>
public class Relic : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first Relic to wake. A later instance leaves it unchanged, so Instance
    /// keeps pointing at the first one.
    /// </summary>
    private static Relic instance = null;
    public static Relic Instance { get { return instance; } }

    /// <summary>
    /// Level labels for the Dia-bought relics: index 0 is Relic1, 1 is Relic4 and 2 is Relic5.
    /// </summary>
    [SerializeField]
    private UILabel[] Label_Relic;

    /// <summary>
    /// Bonus texts for the same three relics, in the same index order. Start, PrintInit and the
    /// matching Relic1, Relic4 or Relic5 method rebuild them.
    /// </summary>
    [SerializeField]
    private UILabel[] Label_Yellow;

    /// <summary>
    /// Price labels, same order. initCost writes either the comma-formatted price or MAX. At MAX it
    /// also hides the second child of the label's parent and disables the parent's Collider.
    /// </summary>
    [SerializeField]
    private UILabel[] Label_Cost;

    /// <summary>
    /// Highlight objects indexed by relic number minus one: Relic1 uses 0, Relic3 uses 2, Relic4
    /// and Relic5 use 3 and 4, Relic7 uses 6, and Relic9 to Relic26 use 8 to 25.
    /// </summary>
    [SerializeField]
    private GameObject[] UpgradeLight;

    /// <summary>
    /// Created at the top of Start and used by OpenPurchaseRelic to format the price. initCost
    /// treats a null value as the sign that Start has not run yet.
    /// </summary>
    private ABCPrint abcprint;

    [SerializeField]
    private GameObject[] UpgradeLock;

    /// <summary>
    /// Purchase panel, opened by OpenPurchaseRelic and closed again by CallPurchaseRelic.
    /// </summary>
    [SerializeField]
    private GameObject PurchaseRelic;

    /// <summary>
    /// Opened by OpenReSellRelic once Rebirth is at least 2. The mission callback in
    /// CallPurchaseRelic also reaches its ResellRelic component to call Init.
    /// </summary>
    [SerializeField]
    public GameObject ReSellRelic;

    /// <summary>
    /// Shown by OpenPurchaseRelic while the player's Key is below the price of the next relic.
    /// </summary>
    [SerializeField]
    private GameObject BtnOKLock;

    /// <summary>
    /// Price text of the next purchase, formatted through abcprint.
    /// </summary>
    [SerializeField]
    private UILabel Label_value;

    private Vector3 vec3_pos = new Vector3(18.8f, 0, 0);

    private Vector3 vec3_MaxPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Object whose GetEffect component is cached in m_Effect during Awake.
    /// </summary>
    [SerializeField]
    private GameObject GetEffect;

    /// <summary>
    /// Toggled off and on by the callback handed to GameDataManager.UpdateMission after a purchase.
    /// </summary>
    [SerializeField]
    private GameObject reSeliItem;

    /// <summary>
    /// Count of the twenty grantable relics whose level is non-zero, recomputed by RelicCount. It
    /// is also the index into RPArry and PurchaseValue for the next purchase. CallGetRelic stores
    /// it as the RelicSequence of a new relic, so it must still hold the pre-purchase count while a
    /// grant runs.
    /// </summary>
    private ObscuredInt tempRelicCnt = 0;

    /// <summary>
    /// Level caps for the Dia-bought relics. MAX_RELIC2_LV caps Relic4 and MAX_RELIC3_LV caps
    /// Relic5. The upgrade methods raise a level only while it is below its cap, and initCost shows
    /// MAX when the level equals the cap.
    /// </summary>
    private ObscuredInt MAX_RELIC1_LV = 100;
    private ObscuredInt MAX_RELIC2_LV = 30;
    private ObscuredInt MAX_RELIC3_LV = 30;

    /// <summary>
    /// Shows knight.ReturnValue4() as a percentage; set in OnEnable.
    /// </summary>
    [SerializeField]
    private UILabel RelicBoogafuntion;

    /// <summary>
    /// Shows HomeTeam.AccPower() as a percentage; set in OnEnable.
    /// </summary>
    [SerializeField]
    private UILabel AccBoogafuntion;

    // cost
    private ObscuredInt[] PurchaseValue = new ObscuredInt[20] { 50, 95, 181, 343, 652, 1238, 2352, 4469, 8492, 16134, 30655, 58245, 110666, 210256, 399503, 759056, 1442207, 2740193, 5206368, 9892098 };

    /// <summary>
    /// Grant order as slot ids 0 to 19. Slot k is the k-th case of CallGetRelic: 0 is Relic3, 1 is
    /// Relic7, 2 is Relic9 and so on up to 19 for Relic26. Entries before tempRelicCnt belong to
    /// relics already granted, and the entry at tempRelicCnt is the next one.
    /// </summary>
    private ObscuredInt[] RPArry = new ObscuredInt[20];

    /// <summary>
    /// Scratch list filled by Shuffle with slot id + 1 for each unowned relic, packed from index 0
    /// and followed by zeros. The +1 keeps 0 free as the end marker, so readers subtract 1 to get
    /// back the slot id.
    /// </summary>
    private ObscuredInt[] remain = new ObscuredInt[20];

    /// <summary>
    /// Popup taken from CpopupManager in Awake. It serves the all-bought and not-yet notices;
    /// OpenReSellRelic uses IdleGameManager's popup instead.
    /// </summary>
    private CPopup cpopup;

    /// <summary>
    /// Set to TipGm.Instance.CallTakeAcc by RelicCount once five or more relics are owned, and
    /// invoked by ExitReSellRelic. No code in this class sets it back to null.
    /// </summary>
    private System.Action m_CloseCallback;

    private GetEffect m_Effect;

    /// <summary>
    /// Runs before OnEnable and Start, so cpopup and m_Effect exist before any upgrade or grant
    /// calls m_Effect.GetRelic.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;

        cpopup = CpopupManager.Instance.Call();

        m_Effect = GetEffect.GetComponent<GetEffect>();
    }

    /// <summary>
    /// Runs each time the screen is enabled, so both side-power labels show current values rather
    /// than those seen at Start. Each value is a fraction times 100 formatted with n0, which gives
    /// no decimals. For example, 0.25 shows as 25, placed after the str_side_power text and
    /// followed by %.
    /// </summary>
    public void OnEnable()
    {
        float powerPercent = HomeTeam.Instance.AccPower() * 100;
        AccBoogafuntion.text = CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.GetString("str_side_power"), powerPercent.ToString("n0"), "%");
        // powerPercent is reused here for the knight's ReturnValue4 fraction.
        powerPercent = Enemy.Instance.knight.ReturnValue4() * 100;
        RelicBoogafuntion.text = CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.GetString("str_side_power"), powerPercent.ToString("n0"), "%");
    }


    // Use this for initialization
    void Start()
    {
        // abcprint is assigned first. initCost, reached later in this method, calls Start whenever
        // abcprint is null, and this order keeps that check from re-entering Start.
        abcprint = new ABCPrint();

        // RelicSetFlag records that a grant order exists for this player. On the first run,
        // RelicSetting draws and saves a new random order. On later runs, RelicArryInfo loads the
        // saved one into RPArry.
        if (!CSingleton<PlayerData>.Instance.RelicSetFlag)
        {
            RelicSetting();
            // The flag is set only after RelicSetting has stored the order, so the next Start
            // takes the load branch.
            CSingleton<PlayerData>.Instance.RelicSetFlag = true;
        }
        else
            RelicArryInfo();


        // Level labels, in index order Relic1, Relic4, Relic5.
        Label_Relic[0].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic1.ToString());
        Label_Relic[1].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic4.ToString());
        Label_Relic[2].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic5.ToString());

        //-------------고유능력 표시---------------------
        ObscuredInt temp = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic1 * 10); //고유능력 기본 %
        // Relic1 bonus is 10 per level plus one Get_Ability id 50 bonus, times 100 and rounded up,
        // for each threshold reached among 5, 10, 25, 40 and 50. The checks are independent, so
        // bonuses stack. At level 12 the total is 120 plus the S and K bonuses, and a Get_Ability
        // value of 0.031 adds 4.
        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 50)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 40)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 25)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 10)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 5)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 50) * 100);


        // str_relic1_comment is a format string that receives the total as {0}. Relic4's text
        // below is built by concatenation with a literal % instead.
        Label_Yellow[0].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic1_comment"), ((int)temp).ToString());      //0번유물

        // Relic4 bonus is 5 per level plus stacking Get_Ability id 48 bonuses at levels 3, 7, 10,
        // 15 and 20. At level 10 the total is 50 plus the A, S and K bonuses.
        ObscuredInt temp2 = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic4 * 5);  //고유능력 기본 %
        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 20)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 15)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 10)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 7)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 3)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 48) * 100);

        Label_Yellow[1].text = CSingleton<StringManager>.Instance.GetString("str_relic4_comment") + temp2.ToString() + "%";     //3번유물

        // Relic5 base is the level itself, 1 per level. It uses the same thresholds as Relic4 with
        // Get_Ability id 49, so level 8 gives 8 plus the S and K bonuses.
        ObscuredInt temp3 = CSingleton<PlayerData>.Instance.Relic5;  //고유능력 기본 %
        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 20)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 15)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 10)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 7)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 3)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 49) * 100);

        Label_Yellow[2].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic5_comment"), ((int)temp3).ToString());       //4번유물

        // Costs are drawn after the labels. RelicCount then sets tempRelicCnt from the loaded
        // levels, so purchase prices and RPArry lookups use the right index.
        initCost();

        RelicCount();
    }

    /// <summary>
    /// Runs m_CloseCallback only after RelicCount has set it, that is with five or more relics
    /// owned; before that it does nothing.
    /// </summary>
    public void ExitReSellRelic()
    {
        if (m_CloseCallback != null)
            m_CloseCallback();
    }

    /// <summary>
    /// Each Dia-bought relic costs 500 + level × 500, the same formula Relic1, Relic4 and Relic5
    /// charge. Level 3 costs 2,000, and Relic1 at level 99 costs 50,000.
    /// </summary>
    public void initCost()
    {
        // When called from outside before Start has run, this runs Start first. Start builds
        // abcprint, the saved order and the labels, then calls initCost itself, which by then
        // finds abcprint set.
        if (abcprint == null)
            Start();

        ObscuredInt relic1Cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic1 * 500);  // 500 + 유물레벨 * 500

        // Relic1's cap is 100. At the cap, the MAX text replaces the price and the disabled
        // Collider stops the button from taking input.
        if (CSingleton<PlayerData>.Instance.Relic1 == MAX_RELIC1_LV)
        {
            Label_Cost[0].text = "MAX";
            Label_Cost[0].transform.parent.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            Label_Cost[0].transform.parent.GetComponent<Collider>().enabled = false;
        }
        else
        {
            Label_Cost[0].text = CSingleton<StringManager>.Instance.AddComma(relic1Cost);
        }




        // Relic4 is capped by MAX_RELIC2_LV (30); same treatment as above with Label_Cost[1].
        ObscuredInt relic4Cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic4 * 500);  // 500 + 유물레벨 * 500

        if (CSingleton<PlayerData>.Instance.Relic4 == MAX_RELIC2_LV)
        {
            Label_Cost[1].text = "MAX";
            Label_Cost[1].transform.parent.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            Label_Cost[1].transform.parent.GetComponent<Collider>().enabled = false;
        }
        else
        {
            Label_Cost[1].text = CSingleton<StringManager>.Instance.AddComma(relic4Cost);
        }




        // Relic5 is capped by MAX_RELIC3_LV (30), using Label_Cost[2].
        ObscuredInt relic5Cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic5 * 500);  // 500 + 유물레벨 * 500

        if (CSingleton<PlayerData>.Instance.Relic5 == MAX_RELIC3_LV)
        {
            Label_Cost[2].text = "MAX";
            Label_Cost[2].transform.parent.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            Label_Cost[2].transform.parent.GetComponent<Collider>().enabled = false;
        }
        else
        {
            Label_Cost[2].text = CSingleton<StringManager>.Instance.AddComma(relic5Cost);
        }


    }

    /// <summary>
    /// Dia upgrade of Relic1. The funds check comes before the cap check. At the cap, a player
    /// below 50,500 Dia still gets the no-Dia prompt, while one with enough Dia is not charged but
    /// still gets the refresh, light and sound.
    /// </summary>
    public void Relic1()
    {
        if ((int)CSingleton<PlayerData>.Instance.Dia < 500 + (int)CSingleton<PlayerData>.Instance.Relic1 * 500)  //보석 비용 체크
        {
            Menu.Instance.Btn_Nodia_On();
            return;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic1 < MAX_RELIC1_LV)
        {
            // The price is computed from the level before the increment, which matches what
            // initCost displayed.
            ObscuredInt cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic1 * 500); // 보석금액
            CSingleton<PlayerData>.Instance.SetDia(-cost);  // 감소
            CSingleton<PlayerData>.Instance.Relic1 += 1;    //유물 레벨 업
        }

        // Only Relic1's level and bonus texts are redrawn, using the same formula as Start; the
        // other two labels keep their values.
        Label_Relic[0].text = "LV." + CSingleton<PlayerData>.Instance.Relic1.ToString();

        ObscuredInt temp = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic1 * 10); //고유능력 기본 %
        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 50)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 40)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 25)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 10)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 5)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 50) * 100);


        Label_Yellow[0].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic1_comment"), ((int)temp).ToString()); //0번유물
        // initCost updates all three price labels, including switching this one to MAX when the
        // new level reaches 100.
        initCost();
        // UpgradeLight[0] is activated directly. If it is already active, it is not restarted the
        // way UpgradeLightcontroll restarts the other lights.
        UpgradeLight[0].SetActive(true);
        SoundGM.Instance.CallSound_3();
    }

    /// <summary>
    /// Upgrade of Relic3 using RelicAbility id 3. When CostEvolution(3) is non-zero, the price is
    /// that many Dia; when it is zero, the price is CostRelic(3) in Key. Every method from Relic7
    /// to Relic26 repeats this template with its own id, effect number and light slot.
    /// </summary>
    public void Relic3(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(3);
        if (tempCost != 0)
        {
            // Short of Dia: the prompt opens and the method returns before charging, leveling or
            // invoking callback.
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            // The charge applies only below MaxLv. At the cap with enough Dia, nothing is spent
            // and the level stays, but the effect, light, sound and callback below still run.
            if ((int)CSingleton<PlayerData>.Instance.Relic3 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(3).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);

        }
        else
        {
            // Short of Key: the method returns with no prompt, unlike the Dia path, and callback
            // is not invoked.
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(3))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic3 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(3).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(3);
        }

        // Because the increment comes after the charge, both cap checks see the pre-upgrade level.
        // If the increment ran first, the charge for the step that reaches MaxLv would be skipped.
        if ((int)CSingleton<PlayerData>.Instance.Relic3 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(3).MaxLv)
            CSingleton<PlayerData>.Instance.Relic3 += 1;    //유물 레벨 업


        // Effect 1 plays only on the Dia path; a Key-paid upgrade shows no effect.
        if (tempCost != 0)
            m_Effect.GetRelic(1);


        // The five units re-run RelicInit with the new level before prices and lights refresh.
        // callback runs last, so the caller sees the finished state.
        Relicinit();

        initCost();
        // Light slot 2 belongs to Relic3; UpgradeLightcontroll replays it if it is already lit.
        UpgradeLightcontroll(2);
        SoundGM.Instance.CallSound_3();
        // Invoked without a null check, so every caller must pass a delegate, or a
        // NullReferenceException is thrown here.
        callback();
    }

    /// <summary>
    /// Same flow as Relic1 with MAX_RELIC2_LV as the cap, label index 1 and UpgradeLight[3]. The
    /// last step, from level 29, costs 15,000 Dia.
    /// </summary>
    public void Relic4()
    {
        if ((int)CSingleton<PlayerData>.Instance.Dia < 500 + (int)CSingleton<PlayerData>.Instance.Relic4 * 500)  //보석 비용 체크
        {
            Menu.Instance.Btn_Nodia_On();
            return;
        }


        if ((int)CSingleton<PlayerData>.Instance.Relic4 < MAX_RELIC2_LV)
        {
            ObscuredInt cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic4 * 500); // 보석금액
            CSingleton<PlayerData>.Instance.SetDia(-cost);  // 감소
            CSingleton<PlayerData>.Instance.Relic4 += 1;    //유물 레벨 업
        }

        Label_Relic[1].text = "LV." + CSingleton<PlayerData>.Instance.Relic4.ToString();


        // 5 per level plus Get_Ability id 48 bonuses at 3, 7, 10, 15 and 20, matching Start and
        // PrintInit.
        ObscuredInt temp = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic4 * 5);  //고유능력 기본 %

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 20)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 15)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 10)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 7)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 3)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 48) * 100);

        Label_Yellow[1].text = CSingleton<StringManager>.Instance.GetString("str_relic4_comment") + temp.ToString() + "%";     //3번유물
        initCost();
        UpgradeLight[3].SetActive(true);
        SoundGM.Instance.CallSound_3();
    }

    /// <summary>
    /// Same flow for Relic5, with cap MAX_RELIC3_LV, label index 2 and UpgradeLight[4].
    /// </summary>
    public void Relic5()
    {
        if ((int)CSingleton<PlayerData>.Instance.Dia < 500 + (int)CSingleton<PlayerData>.Instance.Relic5 * 500)  //보석 비용 체크
        {
            Menu.Instance.Btn_Nodia_On();
            return;
        }


        if ((int)CSingleton<PlayerData>.Instance.Relic5 < MAX_RELIC3_LV)
        {
            ObscuredInt cost = (ObscuredInt)(500 + (int)CSingleton<PlayerData>.Instance.Relic5 * 500); // 보석금액
            CSingleton<PlayerData>.Instance.SetDia(-cost);  // 감소
            CSingleton<PlayerData>.Instance.Relic5 += 1;    //유물 레벨 업
        }

        Label_Relic[2].text = "LV." + CSingleton<PlayerData>.Instance.Relic5.ToString();

        // The base is the level itself; the thresholds and Get_Ability id 49 match Start.
        ObscuredInt temp = (ObscuredInt)(int)CSingleton<PlayerData>.Instance.Relic5;  //고유능력 기본 %

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 20)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 15)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 10)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 7)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 3)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 49) * 100);

        Label_Yellow[2].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic5_comment"), ((int)temp).ToString());       //4번유물
        initCost();
        UpgradeLight[4].SetActive(true);
        SoundGM.Instance.CallSound_3();
    }

    /// <summary>
    /// Relic3's template for Relic7, which is CallGetRelic slot 1: RelicAbility id 7, effect 3 on
    /// the Dia path, and light slot 6.
    /// </summary>
    public void Relic7(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(7);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic7 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(7).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            // Key and CostRelic(7) are compared as doubles, the same type the Key is reduced by
            // below.
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(7))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic7 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(7).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(7);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic7 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(7).MaxLv)
            CSingleton<PlayerData>.Instance.Relic7 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(3);


        Relicinit();

        initCost();
        UpgradeLightcontroll(6);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic9, slot 2: id 9, effect 13 and light slot 8. The effect number matches the
    /// one CallGetRelic plays when Relic9 is first granted.
    /// </summary>
    public void Relic9(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(9);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic9 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(9).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);

        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(9))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic9 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(9).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(9);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic9 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(9).MaxLv)
            CSingleton<PlayerData>.Instance.Relic9 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(13);

        Relicinit();

        initCost();
        UpgradeLightcontroll(8);
        SoundGM.Instance.CallSound_3();
        callback();

    }


    /// <summary>
    /// Template for Relic10, slot 3: id 10, effect 15 and light slot 9.
    /// </summary>
    public void Relic10(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(10);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic10 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(10).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            // A Key shortfall ends the call here without a prompt or callback.
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(10))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic10 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(10).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(10);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic10 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(10).MaxLv)
            CSingleton<PlayerData>.Instance.Relic10 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(15);


        Relicinit();

        initCost();
        UpgradeLightcontroll(9);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic11, slot 4: id 11, effect 2 and light slot 10.
    /// </summary>
    public void Relic11(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(11);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic11 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(11).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(11))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic11 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(11).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(11);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic11 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(11).MaxLv)
            CSingleton<PlayerData>.Instance.Relic11 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(2);


        Relicinit();

        initCost();
        UpgradeLightcontroll(10);
        SoundGM.Instance.CallSound_3();
        callback();
    }

    /// <summary>
    /// Template for Relic12, slot 5: id 12, effect 12 and light slot 11.
    /// </summary>
    public void Relic12(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(12);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic12 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(12).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(12))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic12 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(12).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(12);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic12 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(12).MaxLv)
            CSingleton<PlayerData>.Instance.Relic12 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(12);


        Relicinit();

        initCost();
        UpgradeLightcontroll(11);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic13, slot 6: id 13, effect 16 and light slot 12.
    /// </summary>
    public void Relic13(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(13);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic13 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(13).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(13))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic13 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(13).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(13);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic13 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(13).MaxLv)
            CSingleton<PlayerData>.Instance.Relic13 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(16);


        Relicinit();

        initCost();
        UpgradeLightcontroll(12);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic14, slot 7: id 14, effect 17 and light slot 13.
    /// </summary>
    public void Relic14(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(14);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic14 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(14).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(14))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic14 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(14).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(14);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic14 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(14).MaxLv)
            CSingleton<PlayerData>.Instance.Relic14 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(17);


        Relicinit();

        initCost();
        UpgradeLightcontroll(13);
        SoundGM.Instance.CallSound_3();
        callback();
    }

    /// <summary>
    /// Template for Relic15, slot 8: id 15, effect 14 and light slot 14.
    /// </summary>
    public void Relic15(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(15);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic15 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(15).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(15))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic15 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(15).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(15);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic15 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(15).MaxLv)
            CSingleton<PlayerData>.Instance.Relic15 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(14);


        Relicinit();

        initCost();
        UpgradeLightcontroll(14);
        SoundGM.Instance.CallSound_3();
        callback();
    }

    /// <summary>
    /// Template for Relic16, slot 9: id 16, effect 9 and light slot 15.
    /// </summary>
    public void Relic16(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(16);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic16 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(16).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(16))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic16 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(16).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(16);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic16 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(16).MaxLv)
            CSingleton<PlayerData>.Instance.Relic16 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(9);


        Relicinit();

        initCost();
        UpgradeLightcontroll(15);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic17, slot 10: id 17, effect 4 and light slot 16.
    /// </summary>
    public void Relic17(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(17);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic17 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(17).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(17))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic17 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(17).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(17);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic17 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(17).MaxLv)
            CSingleton<PlayerData>.Instance.Relic17 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(4);


        Relicinit();

        initCost();
        UpgradeLightcontroll(16);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic18, slot 11: id 18, effect 5 and light slot 17.
    /// </summary>
    public void Relic18(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(18);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic18 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(18).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(18))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic18 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(18).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(18);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic18 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(18).MaxLv)
            CSingleton<PlayerData>.Instance.Relic18 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(5);


        Relicinit();

        initCost();
        UpgradeLightcontroll(17);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic19, slot 12: id 19, effect 6 and light slot 18.
    /// </summary>
    public void Relic19(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(19);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic19 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(19).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(19))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic19 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(19).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(19);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic19 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(19).MaxLv)
            CSingleton<PlayerData>.Instance.Relic19 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(6);


        Relicinit();

        initCost();
        UpgradeLightcontroll(18);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic20, slot 13: id 20, effect 7 and light slot 19.
    /// </summary>
    public void Relic20(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(20);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic20 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(20).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(20))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic20 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(20).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(20);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic20 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(20).MaxLv)
            CSingleton<PlayerData>.Instance.Relic20 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(7);


        Relicinit();

        initCost();
        UpgradeLightcontroll(19);
        SoundGM.Instance.CallSound_3();
        callback();
    }

    /// <summary>
    /// Template for Relic21, slot 14: id 21, effect 8 and light slot 20.
    /// </summary>
    public void Relic21(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(21);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic21 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(21).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(21))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic21 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(21).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(21);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic21 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(21).MaxLv)
            CSingleton<PlayerData>.Instance.Relic21 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(8);


        Relicinit();

        initCost();
        UpgradeLightcontroll(20);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic22, slot 15: id 22, effect 10 and light slot 21.
    /// </summary>
    public void Relic22(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(22);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic22 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(22).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(22))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic22 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(22).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(22);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic22 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(22).MaxLv)
            CSingleton<PlayerData>.Instance.Relic22 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(10);


        Relicinit();

        initCost();
        UpgradeLightcontroll(21);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic23, slot 16: id 23, effect 11 and light slot 22.
    /// </summary>
    public void Relic23(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(23);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic23 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(23).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(23))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic23 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(23).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(23);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic23 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(23).MaxLv)
            CSingleton<PlayerData>.Instance.Relic23 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(11);


        Relicinit();

        initCost();
        UpgradeLightcontroll(22);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic24, slot 17: id 24, effect 18 and light slot 23. It also asks the five
    /// units to print their costs again.
    /// </summary>
    public void Relic24(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(24);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic24 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(24).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(24))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic24 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(24).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(24);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic24 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(24).MaxLv)
            CSingleton<PlayerData>.Instance.Relic24 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(18);


        Relicinit();

        initCost();
        UpgradeLightcontroll(23);
        SoundGM.Instance.CallSound_3();
        // Of the upgrade methods, only Relic24 calls PrintCost(true) on each unit. It does so
        // after Relicinit and the shared refresh, and before callback.
        Enemy.Instance.knight.PrintCost(true);
        Enemy.Instance.assassin.PrintCost(true);
        Enemy.Instance.archer.PrintCost(true);
        Enemy.Instance.wizard.PrintCost(true);
        Enemy.Instance.doctor.PrintCost(true);
        callback();

    }

    /// <summary>
    /// Template for Relic25, slot 18: id 25, effect 19 and light slot 24.
    /// </summary>
    public void Relic25(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(25);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic25 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(25).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(25))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic25 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(25).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(25);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic25 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(25).MaxLv)
            CSingleton<PlayerData>.Instance.Relic25 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(19);


        Relicinit();

        initCost();
        UpgradeLightcontroll(24);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Template for Relic26, slot 19: id 26, effect 20 and light slot 25.
    /// </summary>
    public void Relic26(System.Action callback)
    {
        ObscuredInt tempCost = CSingleton<RelicAbility>.Instance.CostEvolution(26);
        if (tempCost != 0)
        {
            if ((int)CSingleton<PlayerData>.Instance.Dia < (int)tempCost)  //보석 비용 체크
            {
                Menu.Instance.Btn_Nodia_On();
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic26 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(26).MaxLv)
                CSingleton<PlayerData>.Instance.SetDia(-(int)tempCost);
        }
        else
        {
            if ((double)CSingleton<PlayerData>.Instance.Key < (double)CSingleton<RelicAbility>.Instance.CostRelic(26))  //보석 비용 체크
            {
                return;
            }

            if ((int)CSingleton<PlayerData>.Instance.Relic26 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(26).MaxLv)
                CSingleton<PlayerData>.Instance.Key -= (double)CSingleton<RelicAbility>.Instance.CostRelic(26);
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic26 < (int)CSingleton<RelicAbility>.Instance.Get_RelicInfo(26).MaxLv)
            CSingleton<PlayerData>.Instance.Relic26 += 1;    //유물 레벨 업


        if (tempCost != 0)
            m_Effect.GetRelic(20);


        Relicinit();

        initCost();
        UpgradeLightcontroll(25);
        SoundGM.Instance.CallSound_3();
        callback();

    }

    /// <summary>
    /// Switching an active light off and on again makes Unity run its OnDisable and OnEnable, so a
    /// repeated upgrade replays the highlight instead of leaving it lit. _num must be a valid
    /// UpgradeLight index; callers pass the relic number minus one.
    /// </summary>
    private void UpgradeLightcontroll(ObscuredInt _num)
    {

        if (UpgradeLight[_num].activeSelf)
        {
            UpgradeLight[_num].SetActive(false);
            UpgradeLight[_num].SetActive(true);
        }
        else
            UpgradeLight[_num].SetActive(true);
    }

    /// <summary>
    /// Calls RelicInit on each of the five units held by Enemy.Instance. The RelicAbility upgrades
    /// and CallPurchaseRelic run it after a level changes; Relic1, Relic4 and Relic5 do not.
    /// </summary>
    public void Relicinit()
    {
        Enemy.Instance.knight.RelicInit();
        Enemy.Instance.assassin.RelicInit();
        Enemy.Instance.archer.RelicInit();
        Enemy.Instance.wizard.RelicInit();
        Enemy.Instance.doctor.RelicInit();
    }

    /// <summary>
    /// Counts the grantable relics with a non-zero level; the order of the checks does not matter.
    /// With only Relic3, Relic9 and Relic26 owned the count is 3, and the next purchase uses index
    /// 3.
    /// </summary>
    public void RelicCount()
    {
        tempRelicCnt = 0;

        if ((int)CSingleton<PlayerData>.Instance.Relic3 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic24 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic11 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic25 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic26 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic7 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic17 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic18 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic19 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic20 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic21 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic16 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic22 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic23 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic12 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic9 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic15 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic10 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic13 != 0)
            tempRelicCnt++;
        if ((int)CSingleton<PlayerData>.Instance.Relic14 != 0)
            tempRelicCnt++;

        // At 5 or more owned, ExitReSellRelic starts calling TipGm's CallTakeAcc.
        if ((int)tempRelicCnt >= 5)
            m_CloseCallback = TipGm.Instance.CallTakeAcc;

    }

    /// <summary>
    /// Returns the value from the last RelicCount call, not a fresh count.
    /// </summary>
    public ObscuredInt ReturntempRelicCnt()
    {
        return tempRelicCnt;
    }

    /// <summary>
    /// With all twenty owned, the count equals PurchaseValue.Length. The method then shows the
    /// all-bought notice and stops, which also keeps the index below inside the price table.
    /// </summary>
    public void OpenPurchaseRelic()
    {
        SoundGM.Instance.CallSound_1();

        if (ReturntempRelicCnt() >= PurchaseValue.Length)
        {
            // Only the third button label is set, and both handlers given to Init just hide the
            // popup.
            cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
            cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_all_relic_buy_complete"),
                                 null,
                                 null,
                                 () => { cpopup.Hide(); }, () => { cpopup.Hide(); });

            return;
        }

        // The next price is PurchaseValue[count]. The first purchase costs 50 Key, the fourth 343
        // and the twentieth 9,892,098. BtnOKLock shows while Key is below that price; no Key is
        // taken until CallPurchaseRelic.
        BtnOKLock.SetActive((double)CSingleton<PlayerData>.Instance.Key < (int)PurchaseValue[(int)tempRelicCnt] ? true : false);
        Label_value.text = (string)abcprint.Calcul((ObscuredDouble)(double)(int)PurchaseValue[(int)tempRelicCnt]);

        // The panel opens after its lock state and price text are set.
        PurchaseRelic.SetActive(true);
    }

    /// <summary>
    /// Requires a Rebirth of at least 2. Below that, it shows str_relic_lock through
    /// IdleGameManager's popup, whose only handler hides it.
    /// </summary>
    public void OpenReSellRelic()
    {
        SoundGM.Instance.CallSound_1();

        if ((int)CSingleton<PlayerData>.Instance.Rebirth < 2)
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel(null, null, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_relic_lock"), null, null, () => { IdleGameManager.Instance.cpopup.Hide(); }, null);
        }
        else
            ReSellRelic.SetActive(true);
    }

    /// <summary>
    /// Valid for 0 to 19; any other value throws IndexOutOfRangeException.
    /// </summary>
    public ObscuredInt ReturnPurchaseValue(ObscuredInt _num)
    {
        return PurchaseValue[(int)_num];
    }

    /// <summary>
    /// Completes a purchase. It takes PurchaseValue[tempRelicCnt] Key and grants the relic named by
    /// RPArry at the same index, then recounts. RelicCount comes only after the grant because
    /// CallGetRelic stores the pre-purchase count as the new relic's RelicSequence.
    /// </summary>
    public void CallPurchaseRelic()
    {
        SoundGM.Instance.CallSound_3();

        // This method does not compare Key with the price itself; that comparison is the BtnOKLock
        // state set when OpenPurchaseRelic opened the panel.
        CSingleton<PlayerData>.Instance.Key -= (int)PurchaseValue[(int)tempRelicCnt];
        CallGetRelic(RPArry[(int)ReturntempRelicCnt()]);

        // After the grant, RelicCount raises tempRelicCnt by one, so the next OpenPurchaseRelic
        // quotes the next price in the table.
        Relicinit();
        PurchaseRelic.SetActive(false);
        RelicCount();
        // Mission 9 is updated with S. The callback passed along restarts reSeliItem and calls
        // Init on the ResellRelic panel.
        GameDataManager.UpdateMission(9, "S", () => { reSeliItem.SetActive(false); reSeliItem.SetActive(true); ReSellRelic.GetComponent<ResellRelic>().Init(); });
    }

    /// <summary>
    /// Builds a random permutation of 0 to 19 by rejection. Each slot draws Random.Range(0, 20),
    /// whose int upper bound is excluded, and compares the draw with earlier slots. On a match, i
    /// is decremented so the outer loop redraws the same slot. Since earlier values are distinct,
    /// one draw can match at most once. Filling the last slot takes 20 draws on average.
    /// </summary>
    public void RelicSetting()
    {

        for (int i = 0; i < RPArry.Length; i++)
        {
            RPArry[i] = Random.Range(0, 20);

            for (int a = 0; a <= i; a++)
            {
                if (RPArry[i] == RPArry[a] && a != i)
                {
                    i--;
                }
            }
        }

        // Saved as comma-separated ids with no trailing comma, for example 7,0,13,...;
        // RelicArryInfo parses this format back.
        string Arry = string.Empty;

        for (int i = 0; i < RPArry.Length; i++)
        {
            Arry += RPArry[i];
            if (i < RPArry.Length - 1)
                Arry += ",";
        }
        CSingleton<PlayerData>.Instance.RelicArry = Arry;
    }

    /// <summary>
    /// Loads the saved order into RPArry. Convert.ToInt32 throws on non-numeric text, and more than
    /// twenty entries would run past RPArry.
    /// </summary>
    private void RelicArryInfo()
    {
        CSingleton<PlayerData>.Instance.LoadRelicArry = CSingleton<PlayerData>.Instance.RelicArry.ToString().Split(',');
        ObscuredBool appended = false;

        // A saved order with 17 entries is extended with ids 17, 18 and 19, giving the twenty
        // entries RPArry holds. The extended string is written back to PlayerData.
        if (CSingleton<PlayerData>.Instance.LoadRelicArry.Length == 17)
        {
            CSingleton<PlayerData>.Instance.RelicArry += ",17";
            CSingleton<PlayerData>.Instance.RelicArry += ",18";
            CSingleton<PlayerData>.Instance.RelicArry += ",19";
            appended = true;
        }

        // Split again so LoadRelicArry includes any appended ids.
        CSingleton<PlayerData>.Instance.LoadRelicArry = CSingleton<PlayerData>.Instance.RelicArry.ToString().Split(',');

        for (int i = 0; i < CSingleton<PlayerData>.Instance.LoadRelicArry.Length; i++)
        {
            RPArry[i] = System.Convert.ToInt32(CSingleton<PlayerData>.Instance.LoadRelicArry[i]);
        }


        // After an extension, RelicCount recomputes tempRelicCnt and the close callback.
        if(appended)
            RelicCount();
    }

    /// <summary>
    /// Rebuilds the order around one relic without granting anything. _relicnum is 1-based like
    /// remain, so the slot searched for is _relicnum - 1. Its first occurrence in RPArry takes the
    /// value at tempRelicCnt, then the tail from tempRelicCnt onward is replaced by the shuffled
    /// unowned slots and saved. Example: with count 2 and RPArry starting 5, 9, 1, a call with 10
    /// finds 9 at index 1, sets it to 1, and refills indices 2 to 19.
    /// </summary>
    public void Relic_ReSelect(ObscuredInt _relicnum)
    {
        RelicCount();

        int count = (int)ReturntempRelicCnt();

        int j = 0;
        // Shuffle runs after RelicCount so that remain and count describe the same levels. The
        // number of unowned relics is then 20 - count, exactly the length of the tail refilled
        // below.
        Shuffle();

        //0,1,2,3,4, 5,6,7,8,9, 10,11,12,13,14 15,16,17,18,19



        for (int i = 0; i < 20; i++)
        {
            // Compared as a 0-based slot id, the same form RPArry stores.
            if (RPArry[i] == (int)_relicnum - 1)
            {
                RPArry[i] = RPArry[count];
                break;
            }
        }

        // j walks remain from its start, so each unowned slot id lands once in the new tail and
        // the owned prefix is left as it was.
        for (int i = count; i < RPArry.Length; i++)
        {
            RPArry[i] = (int)remain[j] - 1;
            j++;
        }

        string Arry = string.Empty;

        for (int i = 0; i < RPArry.Length; i++)
        {
            Arry += RPArry[i];
            if (i < RPArry.Length - 1)
                Arry += ",";
        }
        CSingleton<PlayerData>.Instance.RelicArry = Arry;
    }

    /// <summary>
    /// Called by CallGetRelic when RPArry[tempRelicCnt] names a relic that is already owned. It
    /// keeps the granted prefix, refills the tail with the unowned slots in random order and saves
    /// the result. It then retries the grant with the new entry at tempRelicCnt, which is unowned,
    /// so the retry grants the relic and the recursion ends after one extra call.
    /// </summary>
    private void LineUp()
    {
        //현재 도달한 레벨의 번호
        int count = (int)ReturntempRelicCnt();

        int j = 0;
        Shuffle();

        // Tail length is 20 - count, equal to the number of unowned relics Shuffle just packed
        // into remain.
        for (int i = count; i < RPArry.Length; i++)
        {
            RPArry[i] = (int)remain[j] - 1;
            j++;
        }

        string Arry = string.Empty;

        for (int i = 0; i < RPArry.Length; i++)
        {
            Arry += RPArry[i];
            if (i < RPArry.Length - 1)
                Arry += ",";
        }
        CSingleton<PlayerData>.Instance.RelicArry = Arry;

        // Retries with the entry now at the current count; the outer CallGetRelic returns right
        // after this.
        CallGetRelic(RPArry[(int)ReturntempRelicCnt()]);
    }

    /// <summary>
    /// Collects the unowned relics into remain as slot id + 1, in fixed slot order: Relic3 as 1,
    /// Relic7 as 2, Relic9 as 3, up to Relic26 as 20. It then shuffles that packed prefix. A new
    /// array replaces remain on each call.
    /// </summary>
    private void Shuffle()
    {
        ObscuredInt id = 0;
        remain = new ObscuredInt[20];


        // Each check writes at index id and advances it, so owned relics leave no gaps. With only
        // Relic3 and Relic9 owned, the prefix reads 2, 4, 5 and so on up to 20, eighteen entries
        // in all.
        if ((int)CSingleton<PlayerData>.Instance.Relic3 == 0)
        {
            remain[(int)id] = 1;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic7 == 0)
        {
            remain[(int)id] = 2;
            id = id + 1;

        }



        if ((int)CSingleton<PlayerData>.Instance.Relic9 == 0)
        {
            remain[(int)id] = 3;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic10 == 0)
        {
            remain[(int)id] = 4;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic11 == 0)
        {
            remain[(int)id] = 5;
            id = id + 1;
        }


        if ((int)CSingleton<PlayerData>.Instance.Relic12 == 0)
        {
            remain[(int)id] = 6;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic13 == 0)
        {
            remain[(int)id] = 7;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic14 == 0)
        {
            remain[(int)id] = 8;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic15 == 0)
        {
            remain[(int)id] = 9;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic16 == 0)
        {
            remain[(int)id] = 10;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic17 == 0)
        {
            remain[(int)id] = 11;
            id = id + 1;
        }


        if ((int)CSingleton<PlayerData>.Instance.Relic18 == 0)
        {
            remain[(int)id] = 12;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic19 == 0)
        {
            remain[(int)id] = 13;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic20 == 0)
        {
            remain[(int)id] = 14;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic21 == 0)
        {
            remain[(int)id] = 15;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic22 == 0)
        {
            remain[(int)id] = 16;
            id = id + 1;
        }


        if ((int)CSingleton<PlayerData>.Instance.Relic23 == 0)
        {
            remain[(int)id] = 17;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic24 == 0)
        {
            remain[(int)id] = 18;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic25 == 0)
        {
            remain[(int)id] = 19;
            id = id + 1;
        }

        if ((int)CSingleton<PlayerData>.Instance.Relic26 == 0)
        {
            remain[(int)id] = 20;
            id = id + 1;
        }


        // The prefix is counted up to the first 0. This equals id, because entries are packed and
        // every written value lies in 1 to 20.
        ObscuredInt remainCount = 0;

        for (int i = 0; i < remain.Length; i++)
        {
            if ((int)remain[i] != 0)
            {
                remainCount = remainCount + 1;
            }
            else
            {
                break;
            }
        }

        // Fisher–Yates shuffle: position i swaps with a random position in [i, remainCount), where
        // the int Random.Range excludes its upper bound. This gives every ordering of the prefix
        // an equal chance, and the zeros past the prefix stay in place.
        for (int i = 0; i < (int)remainCount; i++)
        {
            int temp = (int)remain[i];
            int randIndex = Random.Range(i, (int)remainCount);
            remain[i] = remain[randIndex];
            remain[randIndex] = (ObscuredInt)temp;
        }

    }

    /// <summary>
    /// Grants the relic for slot _num, mapping 0 to Relic3, 1 to Relic7, 2 to Relic9, 3 to Relic10
    /// and so on up to 19 for Relic26. The relic's level goes from 0 to 1, its RelicSequence
    /// records tempRelicCnt, and its effect plays. If the relic is already owned, LineUp reorders
    /// and calls back here; the early return skips the refresh below because the inner call already
    /// did it. A value outside 0 to 19 matches no case and only refreshes.
    /// </summary>
    private void CallGetRelic(ObscuredInt _num)
    {
        if (_num == 0)
        {
            // An owned relic cannot be granted twice; LineUp picks an unowned one instead.
            if ((int)CSingleton<PlayerData>.Instance.Relic3 != 0)
            {
                LineUp();
                return;
            }

            // RelicSequence_3 receives the pre-purchase count, for example 0 when this is the
            // first relic bought.
            CSingleton<PlayerData>.Instance.Relic3 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_3 = ReturntempRelicCnt();
            m_Effect.GetRelic(1);
        }

        else if (_num == 1)
        {
            // Slot 1 is Relic7, with effect 3, the same number Relic7() plays.
            if ((int)CSingleton<PlayerData>.Instance.Relic7 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic7 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_7 = ReturntempRelicCnt();
            m_Effect.GetRelic(3);
        }

        else if (_num == 2)
        {
            // Slot 2 is Relic9, with effect 13.
            if ((int)CSingleton<PlayerData>.Instance.Relic9 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic9 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_9 = ReturntempRelicCnt();
            m_Effect.GetRelic(13);
        }

        else if (_num == 3)
        {
            // Slot 3 is Relic10, with effect 15.
            if ((int)CSingleton<PlayerData>.Instance.Relic10 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic10 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_10 = ReturntempRelicCnt();
            m_Effect.GetRelic(15);
        }

        else if (_num == 4)
        {
            // Slot 4 is Relic11, with effect 2.
            if ((int)CSingleton<PlayerData>.Instance.Relic11 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic11 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_11 = ReturntempRelicCnt();
            m_Effect.GetRelic(2);
        }

        else if (_num == 5)
        {
            // Slot 5 is Relic12, with effect 12.
            if ((int)CSingleton<PlayerData>.Instance.Relic12 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic12 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_12 = ReturntempRelicCnt();
            m_Effect.GetRelic(12);
        }

        else if (_num == 6)
        {
            // Slot 6 is Relic13, with effect 16.
            if ((int)CSingleton<PlayerData>.Instance.Relic13 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic13 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_13 = ReturntempRelicCnt();
            m_Effect.GetRelic(16);
        }

        else if (_num == 7)
        {
            // Slot 7 is Relic14, with effect 17.
            if ((int)CSingleton<PlayerData>.Instance.Relic14 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic14 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_14 = ReturntempRelicCnt();
            m_Effect.GetRelic(17);
        }

        else if (_num == 8)
        {
            // Slot 8 is Relic15, with effect 14.
            if ((int)CSingleton<PlayerData>.Instance.Relic15 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic15 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_15 = ReturntempRelicCnt();
            m_Effect.GetRelic(14);
        }

        else if (_num == 9)
        {
            // Slot 9 is Relic16, with effect 9.
            if ((int)CSingleton<PlayerData>.Instance.Relic16 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic16 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_16 = ReturntempRelicCnt();
            m_Effect.GetRelic(9);
        }

        else if (_num == 10)
        {
            // Slot 10 is Relic17, with effect 4.
            if ((int)CSingleton<PlayerData>.Instance.Relic17 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic17 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_17 = ReturntempRelicCnt();
            m_Effect.GetRelic(4);
        }

        else if (_num == 11)
        {
            // Slot 11 is Relic18, with effect 5.
            if ((int)CSingleton<PlayerData>.Instance.Relic18 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic18 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_18 = ReturntempRelicCnt();
            m_Effect.GetRelic(5);
        }

        else if (_num == 12)
        {
            // Slot 12 is Relic19, with effect 6.
            if ((int)CSingleton<PlayerData>.Instance.Relic19 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic19 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_19 = ReturntempRelicCnt();
            m_Effect.GetRelic(6);
        }

        else if (_num == 13)
        {
            // Slot 13 is Relic20, with effect 7.
            if ((int)CSingleton<PlayerData>.Instance.Relic20 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic20 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_20 = ReturntempRelicCnt();
            m_Effect.GetRelic(7);
        }

        else if (_num == 14)
        {
            // Slot 14 is Relic21, with effect 8.
            if ((int)CSingleton<PlayerData>.Instance.Relic21 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic21 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_21 = ReturntempRelicCnt();
            m_Effect.GetRelic(8);
        }

        else if (_num == 15)
        {
            // Slot 15 is Relic22, with effect 10.
            if ((int)CSingleton<PlayerData>.Instance.Relic22 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic22 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_22 = ReturntempRelicCnt();
            m_Effect.GetRelic(10);
        }

        else if (_num == 16)
        {
            // Slot 16 is Relic23, with effect 11.
            if ((int)CSingleton<PlayerData>.Instance.Relic23 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic23 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_23 = ReturntempRelicCnt();
            m_Effect.GetRelic(11);
        }

        else if (_num == 17)
        {
            // Slot 17 is Relic24, with effect 18.
            if ((int)CSingleton<PlayerData>.Instance.Relic24 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic24 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_24 = ReturntempRelicCnt();
            m_Effect.GetRelic(18);
        }

        else if (_num == 18)
        {
            // Slot 18 is Relic25, with effect 19.
            if ((int)CSingleton<PlayerData>.Instance.Relic25 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic25 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_25 = ReturntempRelicCnt();
            m_Effect.GetRelic(19);
        }

        else if (_num == 19)
        {
            // Slot 19 is Relic26, with effect 20.
            if ((int)CSingleton<PlayerData>.Instance.Relic26 != 0)
            {
                LineUp();
                return;
            }

            CSingleton<PlayerData>.Instance.Relic26 += 1;
            CSingleton<PlayerData>.Instance.RelicSequence_26 = ReturntempRelicCnt();
            m_Effect.GetRelic(20);
        }

        // Redraws the Dia-relic prices and texts after an actual grant or an unmatched slot id.
        initCost();
        PrintInit();
    }

    /// <summary>
    /// Redraws the three level labels and bonus texts with the same formulas as Start. A change to
    /// a bonus formula has to be made here, in Start, and in the matching Relic1, Relic4 or Relic5
    /// method.
    /// </summary>
    private void PrintInit()
    {
        Label_Relic[0].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic1.ToString());
        Label_Relic[1].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic4.ToString());
        Label_Relic[2].text = CSingleton<StringManager>.Instance.Concat("LV.", CSingleton<PlayerData>.Instance.Relic5.ToString());

        //-------------고유능력 표시---------------------
        ObscuredInt temp = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic1 * 10); //고유능력 기본 %
        // Relic1 thresholds are 5, 10, 25, 40 and 50 with Get_Ability id 50; at level 100 all five
        // bonuses apply on top of 1000.
        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 50)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 40)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 25)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 10)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 50) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic1 >= 5)
            temp += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 50) * 100);


        Label_Yellow[0].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic1_comment"), ((int)temp).ToString());      //0번유물

        // Relic4: 5 per level with id 48 bonuses at 3, 7, 10, 15 and 20; at its cap of 30 all five
        // apply on top of 150.
        ObscuredInt temp2 = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Relic4 * 5);  //고유능력 기본 %
        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 20)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 15)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 10)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 7)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 48) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic4 >= 3)
            temp2 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 48) * 100);

        Label_Yellow[1].text = CSingleton<StringManager>.Instance.GetString("str_relic4_comment") + temp2.ToString() + "%";     //3번유물

        // Relic5: 1 per level with id 49 bonuses at the same thresholds as Relic4; at 30 the base
        // is 30.
        ObscuredInt temp3 = CSingleton<PlayerData>.Instance.Relic5;  //고유능력 기본 %
        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 20)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 15)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 10)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 7)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("S", 49) * 100);

        if ((int)CSingleton<PlayerData>.Instance.Relic5 >= 3)
            temp3 += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("K", 49) * 100);

        Label_Yellow[2].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_relic5_comment"), ((int)temp3).ToString());       //4번유물
    }

    /// <summary>
    /// Shows popup_msg_update_ready with a single OK label; both handlers only hide the popup.
    /// </summary>
    public void BTn_Notyet()
    {
        cpopup.SetBtnLabel(null, null, CSingleton<StringManager>.Instance.GetString("Popup_OK"));
        cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("popup_msg_update_ready"),
                                 null,
                                 null,
                                 () => { cpopup.Hide(); }, () => { cpopup.Hide(); });
    }
}
