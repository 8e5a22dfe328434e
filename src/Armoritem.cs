/*
 * Runs one armor shop entry. SetName picks the next armor for a class level and fills in its name,
 * comment, picture and level label, and ArmorData prices it in diamonds or gold. Btn_Click asks
 * for confirmation and charges that price, then Btn_Free raises the class level, swaps the
 * character's look, refreshes the entry through SetName and updates mission 2 and then mission 6.
 * While the object is enabled, a coroutine re-checks the gold lock every second.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;

public class Armoritem : MonoBehaviour
{
    public UILabel m_ArmorName;
    public UILabel m_Price;
    public UILabel m_Comment;
    public UILabel m_Lv;
    public UISprite m_ArmorImg;
    public GameObject m_DiaImg;
    public GameObject m_GoldImg;

    /// <summary>
    /// Set by ArmorData. After a diamond or gold price is loaded, at most one of the two is
    /// nonzero, and Btn_Click charges whichever one is positive.
    /// </summary>
    ObscuredInt m_DiaPrice;
    ObscuredDouble m_GoldPrice;
    /// <summary>
    /// Hold the class letter (K, S, A, W or D) and the level after SetName's max-level step down.
    /// Btn_Free and Btn_Detail read both.
    /// </summary>
    ObscuredString m_Job;
    ObscuredInt m_JobLv;

    public GameObject m_Lock;
    public GameObject m_LockMax;
    public GameObject m_FreeArmorBtn;
    private Coroutine m_GoldLock;

    private void OnEnable()
    {
        m_GoldLock = StartCoroutine(C_SetGoldLock());
    }

    private void OnDisable()
    {
        StopCoroutine(m_GoldLock);
    }

    /// <summary>
    /// Shows m_Lock while gold is below m_GoldPrice. For diamond items m_GoldPrice is zero, so the
    /// lock stays hidden unless gold is negative. Each pass waits one second and then starts a
    /// fresh run of itself.
    /// </summary>
    private IEnumerator C_SetGoldLock()
    {
        m_Lock.SetActive(PlayerData.Instance.Gold >= m_GoldPrice ? false : true);

        yield return new WaitForSeconds(1f);
        m_GoldLock = StartCoroutine(C_SetGoldLock());
    }

    public void SetName(ObscuredString job, ObscuredInt lv)
    {
        // At or above the last list index the entry counts as maxed: the max lock shows, the
        // comment is blanked, and lv drops by one so the last armor stays on show. With 30 armors,
        // lv 29 becomes 28 and displays armor 29 as LV.30.
        ObscuredBool isMaxLevel = false;
        if (lv >= ArmorDataManager.Instance.GetArmorList().Count - 1)
        {
            isMaxLevel = true;
            m_LockMax.SetActive(true);
            lv -= 1;
        }
        else
        {
            m_LockMax.SetActive(false);
        }

        m_Job = job;
        m_JobLv = lv;

        // lv + 1 is the next armor's index and lv + 2 is its one-based label, so lv 3 shows armor
        // 4 as "LV.5".
        ArmorData(lv);
        m_ArmorName.text = StringManager.Instance.GetString(ArmorDataManager.Instance.GetArmorName(job, lv + 1));
        // Each pass cuts a growing number of trailing characters (1, then 2, then 3) from the
        // full name and appends "...", until the label is at most 293 wide.
        if (m_ArmorName.width >= 293f)
        {
            ObscuredInt i = 0;
            string name = m_ArmorName.text;
            while (m_ArmorName.width > 293)
            {
                ++i;
                m_ArmorName.text = StringManager.Instance.Concat(name.Substring(0, name.Length - i), "...");
            }
        }

        if (isMaxLevel)
        {
            m_Comment.text = string.Empty;
        }
        else
        {
            m_Comment.text = ArmorDataManager.Instance.GetComment(job, lv + 1);
        }

        m_ArmorImg.spriteName = ArmorDataManager.Instance.Get_SpriteName(job, lv + 1);
        m_ArmorImg.MakePixelPerfect();
        m_ArmorImg.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        m_Lv.text = StringManager.Instance.Concat("LV.", (lv + 2).ToString());
    }

    /// <summary>
    /// Looks up the current level of the entry's class. When FreeCheck reports 1 or 2 for that
    /// class and level, it shows the free-armor button and the new-weapon icon. Otherwise the
    /// button stays hidden, as ArmorData left it.
    /// </summary>
    public void FreeState()
    {
        string[] str_Arr = { "K", "S", "A", "W", "D" };
        for (int i = 0; i < str_Arr.Length; i++)
        {
            if (StringManager.Instance.Compare(m_Job, str_Arr[i]))
            {
                ObscuredInt j = 0;
                switch (i)
                {
                    case 0:
                        j = PlayerData.Instance.KWeaponLV;
                        break;
                    case 1:
                        j = PlayerData.Instance.SWeaponLV;
                        break;
                    case 2:
                        j = PlayerData.Instance.AWeaponLV;
                        break;
                    case 3:
                        j = PlayerData.Instance.WWeaponLV;
                        break;
                    case 4:
                        j = PlayerData.Instance.DWeaponLV;
                        break;
                }

                if ((FreeCheck.Instance.Get_FreeArmor(m_Job, j) == 1) || (FreeCheck.Instance.Get_FreeArmor(m_Job, j) == 2))
                {
                    MemoryPool.Instance.NewIconWeapon(true);
                    m_FreeArmorBtn.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The price data is for armor lv + 1. Element 0 is the currency code (1 for diamonds, 2 for
    /// gold) and element 1 is the base value. Any other code leaves the icons, price text and
    /// stored prices as they were.
    /// </summary>
    void ArmorData(ObscuredInt lv)
    {
        ObscuredInt[] i_IntArr = ArmorDataManager.Instance.GetPrice(lv + 1);

        m_FreeArmorBtn.SetActive(false);

        if (i_IntArr[0] == 1)
        {
            FreeState();
            m_DiaImg.SetActive(true);
            m_GoldImg.SetActive(false);
            
            ObscuredInt p = i_IntArr[1];
            // The class's ability 44 is a discount fraction: a base of 500 with 0.1 gives 500 -
            // (int)50 = 450 diamonds.
            p -= (int)(p * (float)AccAbility.Instance.Get_Ability(m_Job, 44));

            m_Price.text = StringManager.Instance.AddComma(p);
            m_DiaPrice = p;
            m_GoldPrice = 0;
        }
        else if(i_IntArr[0] == 2)
        {
            m_DiaImg.SetActive(false);
            m_GoldImg.SetActive(true);

            // For gold, element 1 is an exponent: 275 * 1.01^100 is about 744, and a 0.1 discount
            // leaves about 669.
            double price = i_IntArr[1];
            price = (ObscuredDouble)(275 * System.Math.Pow(1.01f, price));
            price = (ObscuredDouble)(price - (price * (float)AccAbility.Instance.Get_Ability(m_Job, 44)));

            m_Price.text = IdleGameManager.Instance.abcprint.Calcul(price);
            m_DiaPrice = 0;
            m_GoldPrice = price;
            m_Lock.SetActive(PlayerData.Instance.Gold >= m_GoldPrice ? false : true);
        }
    }

    /// <summary>
    /// The yes callback charges diamonds when m_DiaPrice is positive, otherwise gold when
    /// m_GoldPrice is positive. If the player is short, nothing is upgraded, and too few diamonds
    /// also opens the no-diamond menu. When both prices are zero, the upgrade runs without any
    /// payment.
    /// </summary>
    public void Btn_Click()
    {
        IdleGameManager.Instance.cpopup.SetBtnLabel(StringManager.Instance.GetString("popup_btn_yes")
                                                            , StringManager.Instance.GetString("popup_btn_no"));
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT
                                                , StringManager.Instance.GetString("popup_title_alert")
                                                , StringManager.Instance.GetString("str_purchase")
                                                , () =>
                                                {
                                                    IdleGameManager.Instance.cpopup.Hide();

                                                    if (m_DiaPrice > 0)
                                                    {
                                                        if (PlayerData.Instance.Dia >= m_DiaPrice)
                                                        {
                                                            PlayerData.Instance.SetDia(-m_DiaPrice);
                                                        }
                                                        else
                                                        {
                                                            Menu.Instance.Btn_Nodia_On();
                                                            return;
                                                        }
                                                    }
                                                    else if(m_GoldPrice > 0)
                                                    {
                                                        if (PlayerData.Instance.Gold >= m_GoldPrice)
                                                        {
                                                            PlayerData.Instance.Gold -= m_GoldPrice;
                                                        }
                                                        else
                                                        {
                                                            return;
                                                        }
                                                    }

                                                    Btn_Free();
                                                    return;
                                                }
                                                , () =>
                                                {
                                                    IdleGameManager.Instance.cpopup.Hide();
                                                }
                                                , null
                                                , () =>
                                                {
                                                    IdleGameManager.Instance.cpopup.Hide();
                                                });
    }

    /// <summary>
    /// Raises the m_Job class by one level without charging anything; payment happens in Btn_Click.
    /// Reaching level 1 triggers the take-armor tip. The new level goes to the class's CharChange
    /// so the character's look follows it.
    /// </summary>
    public void Btn_Free()
    {
        if (StringManager.Instance.Compare(m_Job, "K"))
        {
            PlayerData.Instance.KWeaponLV += 1;
            if (PlayerData.Instance.KWeaponLV == 1)
            {
                TipGm.Instance.CallTakeArmor();
            }
            m_JobLv = PlayerData.Instance.KWeaponLV;
            IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>().Change("K", m_JobLv);
        }
        else if (StringManager.Instance.Compare(m_Job, "S"))
        {
            PlayerData.Instance.SWeaponLV += 1;
            if (PlayerData.Instance.SWeaponLV == 1)
            {
                TipGm.Instance.CallTakeArmor();
            }
            m_JobLv = PlayerData.Instance.SWeaponLV;
            IdleGameManager.Instance.AssassinCharChange.GetComponent<CharChange>().Change("S", m_JobLv);
        }
        else if (StringManager.Instance.Compare(m_Job, "A"))
        {
            PlayerData.Instance.AWeaponLV += 1;
            if (PlayerData.Instance.AWeaponLV == 1)
            {
                TipGm.Instance.CallTakeArmor();
            }
            m_JobLv = PlayerData.Instance.AWeaponLV;
            IdleGameManager.Instance.ArcherCharChange.GetComponent<CharChange>().Change("A", m_JobLv);
        }
        else if (StringManager.Instance.Compare(m_Job, "W"))
        {
            PlayerData.Instance.WWeaponLV += 1;
            if (PlayerData.Instance.WWeaponLV == 1)
            {
                TipGm.Instance.CallTakeArmor();
            }
            m_JobLv = PlayerData.Instance.WWeaponLV;
            IdleGameManager.Instance.WizardCharChange.GetComponent<CharChange>().Change("W", m_JobLv);
        }
        else if (StringManager.Instance.Compare(m_Job, "D"))
        {
            PlayerData.Instance.DWeaponLV += 1;
            if (PlayerData.Instance.DWeaponLV == 1)
            {
                TipGm.Instance.CallTakeArmor();
            }
            m_JobLv = PlayerData.Instance.DWeaponLV;
            IdleGameManager.Instance.DoctorCharChange.GetComponent<CharChange>().Change("D", m_JobLv);
        }

        FreeCheck.Instance.FreeDArmor();

        // SetName runs after the level change, so it shows the following armor and price, or the
        // maxed state once the end of the list is reached.
        SetName(m_Job, m_JobLv);
        SetCheck(m_JobLv);
        SoundGM.Instance.CallSound_3();
        MemoryPool.Instance.NewIconWeapon(false);

        // Mission 6 is updated only inside mission 2's callback, so the two updates always run in
        // that order.
        GameDataManager.UpdateMission(2, "S", () =>
        {
            GameDataManager.UpdateMission(6, "S", () =>
            {

            });
        });
    }

    /// <summary>
    /// Plays the shared effect once every class has reached lv. With levels 5, 5, 6, 5, 5 and lv 5
    /// it fires; with any class at 4 it does not.
    /// </summary>
    void SetCheck(ObscuredInt lv)
    {
        if ((PlayerData.Instance.KWeaponLV >= lv) && (PlayerData.Instance.SWeaponLV >= lv) && (PlayerData.Instance.AWeaponLV >= lv) &&
            (PlayerData.Instance.WWeaponLV >= lv) && (PlayerData.Instance.DWeaponLV >= lv))
        {
            MemoryPool.Instance.CallSetEffect();
        }
    }

    public void Btn_Detail()
    {
        SoundGM.Instance.CallSound_1();

        Enemy.Instance.Weapon.GetComponent<Weapon>().OpenDetailArmor(m_Job, m_JobLv);
    }
}
