/*
 * Runs a Unity singleton panel that enchants one accessory from level 1 up to the cap of 5, with
 * costs in honor, a per-accessory material, diamonds and an optional catalyst. Show stores the set
 * number, accessory number and level, then activates the object so that OnEnable calls SetData,
 * which rebuilds the base success rate, ability text, cost labels, catalyst counts and the block
 * overlay. A catalyst button previews a boosted rate, and the enchant button confirms through a
 * popup and rolls against that rate. On success the level is raised through GameDataManager;
 * success or failure, SetMinusItem charges the costs and SetData redraws the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class AccessoryEnchantManager : MonoBehaviour {
    /// <summary>
    /// Only the first instance is stored; a later Awake leaves the existing reference in place.
    /// </summary>
    private static AccessoryEnchantManager m_Instance = null;

    public static AccessoryEnchantManager Instance {
        get {
            return m_Instance;
        }
    }

    public UISprite m_AccessoryIcon;
    public UILabel m_AccessoryLvLabel;
    public UILabel m_AccessoryNameLabel;
    public UILabel m_EnchantSuccessRateLabel;
    public UILabel m_EnchantIncreaseRateLabel;

    public UISprite[] m_AccessorySetIcons;
    public UILabel m_UniqueAbilityLabel;
    public UILabel m_AddedAbilityLabel;
    public UILabel m_CurrentIncreaseRate;
    public UILabel m_NextIncreaseRate;

    public UILabel m_HonorCntLabel;

    public UISprite[] m_MaterialImages;
    public UILabel m_MaterialCntLabel;

    public GameObject[] m_CatalystBlockObj;
    public UILabel[] m_CatalystCntLabels;
    public UISprite[] m_SelectedRingImage;

    public UILabel m_DiaCntLabel;

    public GameObject m_BlockObj;
    public GameObject m_MaxObj;
    public GameObject m_SetObj;

    /// <summary>
    /// The three condition flags are written by SetMaterial and SetDiaCnt and read together when
    /// SetDiaCnt toggles m_BlockObj.
    /// </summary>
    private ObscuredBool m_IsActive = false;
    private Accessary m_Accessory;
    private ObscuredInt m_SetNo = 0;
    private ObscuredInt m_AccNo = 0;
    private ObscuredInt m_Lv = 0;
    /// <summary>
    /// Zero means no catalyst is chosen; otherwise it holds the clicked button number, 1 to 4.
    /// </summary>
    private ObscuredInt m_SelectedCatalyst = 0;
    /// <summary>
    /// Set by SetDiaCnt so that SetMinusItem charges the same diamond count the label showed.
    /// </summary>
    private ObscuredInt m_GoalDiaCnt = 0;
    private ObscuredInt m_ConstRate = 0;
    private ObscuredBool m_HonorCondition = false;
    private ObscuredBool m_MaterialCondition = false;
    private ObscuredBool m_DiaCondition = false;
    private Action m_Action;

    /// <summary>
    /// These four tables are indexed by current level minus one, so they cover levels 1 to 4 only.
    /// For example, level 2 needs 140 diamonds, 0.4 of the price in honor, 7 materials and starts
    /// at 50 percent.
    /// </summary>
    private ObscuredInt[] m_GoalDiaCounts = { 70, 140, 280, 560 };
    private ObscuredFloat[] m_GoalPrices = { 0.2f, 0.4f, 0.8f, 1.4f };
    private ObscuredInt[] m_GoalMaterialCounts = { 2, 7, 18, 45 };
    private ObscuredInt[] m_GoalSuccessRatesByLevel = { 70, 50, 30, 10 };
    /// <summary>
    /// Indexed by catalyst button number minus one; button 1 adds 100 points, which always reaches
    /// the 100 cap.
    /// </summary>
    private ObscuredInt[] m_AddedRateByCatalyst = { 100, 50, 30, 10 };
    /// <summary>
    /// Has five entries so that levels 1 to 5 can be read at level minus one, and levels 1 to 4 can
    /// also read the next level's value at index m_Lv.
    /// </summary>
    private ObscuredInt[] m_AddedRelicRate = { 2, 5, 10, 20, 40 };

    void Awake() {
        if (m_Instance == null) {
            m_Instance = this;
        }

        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(this);

        // Starts hidden, which also runs the HomeTeam power refresh in Hide.
        Hide();
    }

    void OnEnable() {
        SetData();
    }

    /// <summary>
    /// Requires m_Lv to be at least 1, because every cost and rate table is read at m_Lv - 1.
    /// </summary>
    void SetData() {
        // Cleared first so that the block overlay reflects only this pass; at level 5 they stay
        // false.
        m_HonorCondition = false;
        m_MaterialCondition = false;
        m_DiaCondition = false;

        m_MaxObj.SetActive((m_Lv >= 5) ? true : false);

        Accessary accessory = GameDataManager.GetAccessaryByAccNo(m_SetNo, m_AccNo);
        m_Accessory = accessory;

        m_AccessoryIcon.spriteName = accessory.SET_NO + "_" + accessory.ACC_NO;
        m_AccessoryIcon.MakePixelPerfect();

        m_AccessoryLvLabel.text = (m_Lv >= 5) ? "#" : "LV." + m_Lv;
        m_AccessoryNameLabel.text = accessory.NAME + " " + accessory.PARTS;

        if (m_Lv < 5) {
            // Level 1 gives 70; with an ability 34 value of 0.05 the line after the loop adds
            // CeilToInt(5.0) = 5, for 75.
            m_ConstRate = m_GoalSuccessRatesByLevel[m_Lv - 1];

            ObscuredString classLetter = string.Empty;
            if (m_AccNo == 1) {
                classLetter = "K";
            } else if (m_AccNo == 2) {
                classLetter = "S";
            } else if (m_AccNo == 3) {
                classLetter = "A";
            } else if (m_AccNo == 4) {
                classLetter = "W";
            } else if (m_AccNo == 5) {
                classLetter = "D";
            }

            for (ObscuredInt i = 0; i < m_AddedRateByCatalyst.Length; i++) {
                ObscuredInt addedRate = 0;

                if (i == 1) {
                    addedRate = 50;
                    addedRate += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 47) * 100);
                } else if (i == 2) {
                    addedRate = 30;
                    addedRate += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 47) * 100);
                } else if (i == 3) {
                    addedRate = 10;
                    addedRate += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 47) * 100);
                }

                if (i == 0) {
                    m_AddedRateByCatalyst[i] = 100;
                }
            }

            //성공률 증가
            m_ConstRate += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability(classLetter, 34) * 100);
        }

        // The order matters. SetCatalystState rewrites the two rate labels after SetSuccessRates,
        // and SetDiaCnt reads the honor and material flags set by SetMaterial.
        SetSuccessRates();
        SetParts();
        SetAbilities();
        SetMaterial();
        SetCatalyst();
        SetCatalystState();
        SetDiaCnt();
    }

    void SetSuccessRates() {
        // Blank at level 4 because the table length is 4, but SetCatalystState later fills this
        // label for any level below 5.
        m_EnchantSuccessRateLabel.text = (m_Lv < m_GoalSuccessRatesByLevel.Length) ? StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_success_rate"), m_ConstRate)) : string.Empty;
        m_EnchantIncreaseRateLabel.text = (m_Lv < 5) ? StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_increase"), 0)) : string.Empty;
    }

    void SetParts() {
        List<int> setparts = GameDataManager.GetAccessorySet(m_SetNo);

        // The set bonus object appears once five or more parts of the set are held.
        m_SetObj.SetActive((setparts.Count >= 5) ? true : false);

        for (ObscuredInt i = 0; i < m_AccessorySetIcons.Length; i++) {
            m_AccessorySetIcons[i].spriteName = m_SetNo + "_" + (i + 1);
            // Held parts are drawn white and missing parts black.
            m_AccessorySetIcons[i].color = (setparts.Contains(i + 1)) ? Color.white : Color.black;
            m_AccessorySetIcons[i].MakePixelPerfect();
        }
    }

    void SetAbilities() {
        ObscuredString unique = m_Accessory.ABILITY;
        float values = m_Accessory.VALUES;

        // The base value is scaled by level: 1.0 at level 1, then 1.1, 1.3, 1.6 and 2.0 at level
        // 5.
        if (m_Lv == 5) {
            values *= 2.0f;
        } else if (m_Lv == 4) {
            values *= 1.6f;
        } else if (m_Lv == 3) {
            values *= 1.3f;
        } else if (m_Lv == 2) {
            values *= 1.1f;
        }

        // A double underscore in the ability text becomes a space before the scaled value is
        // formatted into it.
        m_UniqueAbilityLabel.text = (unique.ToString().Contains("__")) ? string.Format(unique.ToString().Replace("__", " "), values) : string.Format(unique.ToString(), values);

        List<int> sameset = GameDataManager.GetAccessorySet(m_SetNo);
        // Level 3 reads 10, which becomes 20 when the set has five or more parts.
        ObscuredInt addedrate = m_AddedRelicRate[(m_Lv - 1)];

        if (sameset.Count >= 5) {
            addedrate *= 2;
        }

        List<Dictionary<string, int>> equipped = GameDataManager.GetUserAccessoryDataByType(m_Accessory.ACC_NO);

        if (m_Accessory.ACC_NO == 1) {
            // Each equipped accessory of this type adds the ability 38 value as a percentage; the
            // int cast truncates the product.
            addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("K", 38) * 100);
        } else if (m_Accessory.ACC_NO == 2) {
            addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("S", 38) * 100);
        } else if (m_Accessory.ACC_NO == 3) {
            addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("A", 38) * 100);
        } else if (m_Accessory.ACC_NO == 4) {
            addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("W", 38) * 100);
        } else if (m_Accessory.ACC_NO == 5) {
            addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("D", 38) * 100);
        }

        m_AddedAbilityLabel.text = StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_added_relic_rate"), addedrate);
        m_CurrentIncreaseRate.text = addedrate.ToString() + "%";

        if (m_Lv < 5) {
            // Repeats the same calculation with the next level's entry; at level 3 that is 20, or
            // 40 with a full set.
            addedrate = m_AddedRelicRate[(m_Lv)];

            if (sameset.Count >= 5) {
                addedrate *= 2;
            }

            if (m_Accessory.ACC_NO == 1) {
                addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("K", 38) * 100);
            } else if (m_Accessory.ACC_NO == 2) {
                addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("S", 38) * 100);
            } else if (m_Accessory.ACC_NO == 3) {
                addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("A", 38) * 100);
            } else if (m_Accessory.ACC_NO == 4) {
                addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("W", 38) * 100);
            } else if (m_Accessory.ACC_NO == 5) {
                addedrate += (int)(equipped.Count * CSingleton<AccAbility>.Instance.Get_Ability("D", 38) * 100);
            }
        }

        // At the cap there is no next level, so a dash is shown.
        m_NextIncreaseRate.text = (m_Lv < 5) ? addedrate.ToString() + "%" : "-";
    }

    void SetMaterial() {
        if (m_Lv < 5) {
            ObscuredInt honor = CSingleton<PlayerData>.Instance.Honor;
            // A price of 1000 at level 2 gives 1000 × 0.4 = 400 honor.
            ObscuredFloat required = m_Accessory.PRICE * (float)m_GoalPrices[m_Lv - 1];

            m_HonorCntLabel.text = StringManager.Instance.Concat("(", StringManager.Instance.AddComma(honor), "/", StringManager.Instance.AddComma((int)(float)required), ")");
            m_HonorCntLabel.color = SetLabelColor(honor, (int)(float)required);
            // The check, the label and the deduction all use the truncated int.
            m_HonorCondition = (honor >= (int)(float)required) ? true : false;

            for (ObscuredInt i = 0; i < m_MaterialImages.Length; i++) {
                // Only the material icon matching the accessory number is shown.
                m_MaterialImages[i].gameObject.SetActive((m_AccNo == i + 1) ? true : false);
            }

            // Accessory numbers 1 to 5 map to material slots 13 to 17.
            ObscuredInt materialcnt = CSingleton<PlayerData>.Instance.m_Material[12 + m_AccNo];
            ObscuredInt required_material = m_GoalMaterialCounts[m_Lv - 1];

            m_MaterialCntLabel.text = StringManager.Instance.Concat("(", StringManager.Instance.AddComma(materialcnt), "/", StringManager.Instance.AddComma(m_GoalMaterialCounts[m_Lv - 1]), ")");
            m_MaterialCntLabel.color = SetLabelColor(materialcnt, required_material);

            if (materialcnt >= required_material) {
                m_MaterialCondition = true;
            }
        }
    }

    /// <summary>
    /// Returns green when owned meets required and orange otherwise.
    /// </summary>
    Color SetLabelColor(ObscuredInt owned, ObscuredInt required) {
        Color color = Color.white;

        if (owned >= required) {
            color = new Color(0.5f, 0.98f, 0.27f, 1f); //충분
        } else {
            color = new Color(0.9f, 0.59f, 0.1f, 1f); //부족
        }

        return color;
    }

    void SetCatalyst() {
        m_SelectedCatalyst = 0;

        // One count is read per selection ring, from m_Catal slots 0 upward.
        List<ObscuredInt> catalystCounts = new List<ObscuredInt>();

        for (ObscuredInt i = 0; i < m_SelectedRingImage.Length; i++) {
            m_SelectedRingImage[i].gameObject.SetActive(false);
            catalystCounts.Add(CSingleton<PlayerData>.Instance.m_Catal[i]);
        }

        // Reversed so that label 0 shows slot 3 and label 3 shows slot 0, matching the
        // button-to-slot mapping in OnClickCatalystBtn.
        catalystCounts.Reverse();

        for (ObscuredInt i = 0; i < m_CatalystCntLabels.Length; i++) {
            m_CatalystCntLabels[i].text = StringManager.Instance.AddComma(catalystCounts[i]);
            // An empty catalyst gets its block overlay.
            m_CatalystBlockObj[i].SetActive((catalystCounts[i] <= 0) ? true : false);
        }
    }

    void SetDiaCnt() {
        if (m_Lv < 5) {
            ObscuredString classLetter = string.Empty;
            if (m_AccNo == 1) {
                classLetter = "K";
            } else if (m_AccNo == 2) {
                classLetter = "S";
            } else if (m_AccNo == 3) {
                classLetter = "A";
            } else if (m_AccNo == 4) {
                classLetter = "W";
            } else if (m_AccNo == 5) {
                classLetter = "D";
            }

            // Level 2 costs 140; an ability 43 value of 0.1 removes the truncated 14, leaving 126.
            ObscuredInt diaCnt = m_GoalDiaCounts[m_Lv - 1];
            diaCnt -= (int)((float)diaCnt * CSingleton<AccAbility>.Instance.Get_Ability(classLetter, 43));

            m_DiaCntLabel.text = diaCnt.ToString();
            m_GoalDiaCnt = diaCnt;

            if (CSingleton<PlayerData>.Instance.Dia >= diaCnt) {
                m_DiaCondition = true;
            }

            // The overlay is raised if any one of honor, material or diamonds is short.
            m_BlockObj.SetActive((!m_HonorCondition || !m_MaterialCondition || !m_DiaCondition) ? true : false);
        }
    }

    /// <summary>
    /// Toggles a catalyst choice and previews the success rate with it. The button's GameObject
    /// name is parsed as its number, which must be 1 to 4 because click - 1 indexes
    /// m_AddedRateByCatalyst.
    /// </summary>
    public void OnClickCatalystBtn(GameObject obj) {
        ObscuredInt click = (ObscuredInt)StringManager.Instance.StringToInteger(obj.name);
        ObscuredInt catalystSlot = 0;

        // Button 1 uses m_Catal slot 3, button 2 slot 2, button 3 slot 1, and any other number
        // slot 0.
        if (click == 1) {
            catalystSlot = 3;
        } else if (click == 2) {
            catalystSlot = 2;
        } else if (click == 3) {
            catalystSlot = 1;
        } else {
            catalystSlot = 0;
        }

        // A click on an empty catalyst, or any click at the maximum level, changes nothing.
        if (CSingleton<PlayerData>.Instance.m_Catal[catalystSlot] <= 0 || m_Lv >= 5) {
            return;
        }

        // Clicking the selected catalyst again clears the choice and restores the base-rate
        // labels.
        if (m_SelectedCatalyst > 0 && m_SelectedCatalyst == click) {
            SetCatalystState();
            m_SelectedCatalyst = 0;
            return;
        }

        m_SelectedCatalyst = click;

        for (ObscuredInt i = 0; i < m_SelectedRingImage.Length; i++) {
            m_SelectedRingImage[i].gameObject.SetActive((i + 1 == click) ? true : false);
        }

        // At level 1 with button 2 the rate is 70 + 50 = 120, which the cap below reduces to 100.
        ObscuredInt successRate = m_ConstRate + m_AddedRateByCatalyst[click - 1];

        ObscuredInt abilityBonus = 0;
        if (click == 2) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 47) * 100);
        } else if (click == 3) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 47) * 100);
        } else if (click == 4) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 47) * 100);
        }

        successRate += abilityBonus;

        if (successRate > 100) {
            successRate = 100;
        }

        m_EnchantSuccessRateLabel.text = StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_success_rate"), successRate));
        // The increase label shows the uncapped bonus, so it can exceed what the capped rate
        // gained.
        m_EnchantIncreaseRateLabel.text = StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_increase"), m_AddedRateByCatalyst[click - 1] + abilityBonus));
    }

    /// <summary>
    /// Hides every ring and shows the base rate with a zero increase; it does nothing at level 5.
    /// </summary>
    void SetCatalystState() {
        if (m_Lv < 5) {
            for (ObscuredInt i = 0; i < m_SelectedRingImage.Length; i++) {
                m_SelectedRingImage[i].gameObject.SetActive(false);
            }

            m_EnchantSuccessRateLabel.text = StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_success_rate"), m_ConstRate));
            m_EnchantIncreaseRateLabel.text = StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_increase"), 0));
        }
    }

    /// <summary>
    /// Recomputes the same rate as the catalyst preview rather than reading the label, then asks
    /// for confirmation before rolling.
    /// </summary>
    public void OnClickEnchantBtn() {
        if (IdleGameManager.Instance.cpopup._isActive) {
            IdleGameManager.Instance.cpopup.Hide();
        }

        ObscuredInt successRate = m_ConstRate;

        if (m_SelectedCatalyst > 0) {
            successRate = m_ConstRate + m_AddedRateByCatalyst[m_SelectedCatalyst - 1];
        }

        ObscuredInt abilityBonus = 0;
        if (m_SelectedCatalyst == 2) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 47) * 100);
        } else if (m_SelectedCatalyst == 3) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 47) * 100);
        } else if (m_SelectedCatalyst == 4) {
            abilityBonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 47) * 100);
        }

        successRate += abilityBonus;

        if (successRate >= 100) {
            successRate = 100;
        }

        IdleGameManager.Instance.cpopup.SetBtnLabel(StringManager.Instance.GetString("popup_btn_yes"), StringManager.Instance.GetString("popup_btn_no"), string.Empty);
        // The first callback is the confirm action; the other callbacks only close the popup.
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, StringManager.Instance.GetString("popup_title_alert"), StringManager.Instance.Concat(StringManager.Instance.Format(StringManager.Instance.GetString("str_accessary_enchant_popup_question"), successRate)), () => {
            IdleGameManager.Instance.cpopup.Hide();
            Accessary accessory = GameDataManager.GetAccessaryByAccNo(m_SetNo, m_AccNo);
            // Range(0, 100) returns 0 to 99, so rand < successRate succeeds successRate percent of the
            // time, and a capped rate of 100 always succeeds.
            ObscuredInt rand = UnityEngine.Random.Range(0, 100);

            if (rand < successRate) {
                ObscuredInt newLv = 0;

                IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().AboutAccessory(() => {
                    // SetLvUp runs before SetMinusItem, while m_Lv still holds the old level, so
                    // the costs charged are those of the level the attempt started from.
                    newLv = GameDataManager.SetLvUp(m_SetNo, m_AccNo);
                    SetMinusItem();

                    m_Lv = newLv;
                    // SetData redraws at the new level, and its SetCatalyst call clears the
                    // catalyst selection.
                    SetData();

                    // The callback given to Show is invoked only after a successful level-up.
                    if (m_Action != null) {
                        m_Action();
                    }
                }, 2, StringManager.Instance.Concat(new string[] { m_SetNo.ToString(), "_", m_AccNo.ToString() }), StringManager.Instance.Concat(accessory.NAME, " ", accessory.PARTS));
            } else {
                // A failed roll still spends every cost and keeps the level.
                IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().AboutAccessory(() => {
                    SetMinusItem();
                    SetData();
                }, 0, StringManager.Instance.Concat(new string[] { m_SetNo.ToString(), "_", m_AccNo.ToString() }), StringManager.Instance.Concat(accessory.NAME, " ", accessory.PARTS));
            }
        }, () => {
            IdleGameManager.Instance.cpopup.Hide();
        }, null, () => {
            IdleGameManager.Instance.cpopup.Hide();
        });
    }

    /// <summary>
    /// Deducts the costs of one attempt at the current level and saves the material and catalyst
    /// counts to ObscuredPrefs; nothing is charged at level 5.
    /// </summary>
    void SetMinusItem() {
        if (m_Lv < 5) {
            // Truncated below in the same way as the SetMaterial check, so the honor charged
            // matches the amount shown.
            ObscuredFloat honorCost = m_Accessory.PRICE * (float)m_GoalPrices[m_Lv - 1];

            CSingleton<PlayerData>.Instance.Honor -= (int)honorCost;
            ObscuredInt materialCnt = m_GoalMaterialCounts[m_Lv - 1];
            CSingleton<PlayerData>.Instance.m_Material[12 + m_AccNo] -= materialCnt;

            ObscuredString ingKey = StringManager.Instance.Concat("Ingredient_", (12 + m_AccNo).ToString());
            // The material count is saved under Ingredient_ followed by its slot number, 13 to 17.
            ObscuredPrefs.SetInt(ingKey, CSingleton<PlayerData>.Instance.m_Material[12 + m_AccNo]);

            if (m_SelectedCatalyst > 0) {
                ObscuredInt catalystSlot = 0;

                // Uses the same button-to-slot mapping as OnClickCatalystBtn; the saved key
                // numbers slots from 1.
                if (m_SelectedCatalyst == 1) {
                    catalystSlot = 3;
                } else if (m_SelectedCatalyst == 2) {
                    catalystSlot = 2;
                } else if (m_SelectedCatalyst == 3) {
                    catalystSlot = 1;
                } else {
                    catalystSlot = 0;
                }

                CSingleton<PlayerData>.Instance.m_Catal[catalystSlot]--;
                ingKey = StringManager.Instance.Concat("Catalyst_", (catalystSlot + 1).ToString());
                ObscuredPrefs.SetInt(ingKey, CSingleton<PlayerData>.Instance.m_Catal[catalystSlot]);
            }

            // Charges the diamond count cached by SetDiaCnt, which already includes the ability 43
            // discount.
            CSingleton<PlayerData>.Instance.SetDia(-m_GoalDiaCnt);
        }
    }

    /// <summary>
    /// The fields must be set before SetActive, because activation runs OnEnable and SetData, which
    /// read them. If the object is already active, OnEnable does not run again and the panel is not
    /// rebuilt.
    /// </summary>
    public void Show(ObscuredInt set_no, ObscuredInt acc_no, ObscuredInt lv, Action action) {
        // A null action keeps the callback from an earlier Show.
        if (action != null) {
            m_Action = action;
        }

        m_SetNo = set_no;
        m_AccNo = acc_no;
        m_Lv = lv;
        m_IsActive = true;

        this.gameObject.SetActive(m_IsActive);
    }

    public void Hide() {
        m_IsActive = false;
        this.gameObject.SetActive(m_IsActive);

        // Asks HomeTeam to recompute accessory power each time the panel closes, including the
        // first Hide from Awake.
        HomeTeam.Instance.Set_m_AccPower();
    }
}
