/*
 * Keeps a table of free armor states with one row per job letter K, S, A, W and D and one column
 * per armor list entry. Awake publishes the instance, sizes the table and starts a coroutine that
 * waits for the enemy's weapon. CustomStart rebuilds all five rows, each from a different progress
 * value, and each rebuild calls FreeState on that weapon for its row once the weapon is cached.
 * Codes are 0 locked, 1 cleared, 2 unlocked by level and 3 for a met requirement of zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class FreeCheck : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so it is null until a FreeCheck has woken, and a later FreeCheck replaces it.
    /// </summary>
    private static FreeCheck instance = null;
    public static FreeCheck Instance
    {
        get
        {
            return instance;
        }
    }


    /// <summary>
    /// Indexed [job row, armor index]; the column count is fixed in Awake, so the armor list must
    /// not grow afterwards or the row loops index past the last column.
    /// </summary>
    public ObscuredInt[,] FreeFlag;
    
    /// <summary>
    /// Stays null until CheckEnemyInstance finds the enemy's weapon; until then rows are rebuilt
    /// without calling FreeState.
    /// </summary>
    Weapon m_Weapon;

    void Awake()
    {
        instance = this;

        FreeFlag = new ObscuredInt[5, CSingleton<ArmorDataManager>.Instance.GetArmorList().Count];

        StartCoroutine(CheckEnemyInstance()); 
    }

    /// <summary>
    /// Polls once per frame until Enemy.Instance and its Weapon object both exist, caches the
    /// Weapon component and ends; otherwise it keeps polling while the coroutine runs.
    /// </summary>
    IEnumerator CheckEnemyInstance()
    {
        while (true)
        {
            if(Enemy.Instance != null && Enemy.Instance.Weapon != null)
            {
                m_Weapon = Enemy.Instance.Weapon.GetComponent<Weapon>();
                break;
            }
            else
            {
                yield return null;
            }
        }
    }

    // 저장된 데이터를 이용해 FreeArmor 상태들을 설정
    public void CustomStart()
    {
        // Rows are rebuilt in order K, S, A, W, D, so FreeState is called up to five times, once
        // per row index.
        FreeKArmor();
        FreeSArmor();
        FreeAArmor();
        FreeWArmor();
        FreeDArmor();
    }

    //INDEX로 해당 프리 무기가 잠금,언락,클리어 되었는지 확인하는 함수(무기레벨업 관리에 사용)
    public ObscuredInt Get_FreeArmor(ObscuredString job, ObscuredInt lv)
    {
        // A job string other than the five letters keeps row 0 and reads the K row.
        ObscuredInt jobRow = 0;

        if (CSingleton<StringManager>.Instance.Compare(job, "K"))
            jobRow = 0;
        else if (CSingleton<StringManager>.Instance.Compare(job, "S"))
            jobRow = 1;
        else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
            jobRow = 2;
        else if (CSingleton<StringManager>.Instance.Compare(job, "W"))
            jobRow = 3;
        else if (CSingleton<StringManager>.Instance.Compare(job, "D"))
            jobRow = 4;

        // Reads the entry one above lv, wrapping the last level to column 0: with 10 entries, lv 3
        // reads column 4 and lv 9 reads column 0. lv must lie between -1 and the count minus 1.
        ObscuredInt nextIndex = lv + 1;
        if (nextIndex == CSingleton<ArmorDataManager>.Instance.GetArmorList().Count)
            nextIndex = 0;

        return FreeFlag[jobRow, nextIndex];
    }

    //K프리스워드 설정
    public void FreeKArmor()
    {
        // The K row is driven by the best stage; at stage 0 every K entry without a level
        // requirement stays locked, a zero requirement included, since the check needs requirement
        // plus 1.
        ObscuredInt stageValue = CSingleton<PlayerData>.Instance.BestStage;

        for (int i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
        {
            ObscuredInt[] currentValue = CSingleton<ArmorDataManager>.Instance.Get_Free("K", i);

            // The same split runs in every row: slot 1 at zero gates the entry on slot 0 and the
            // progress value, otherwise slot 1 is a level that unlocks once it is at most the
            // sword level plus 1, so 5 unlocks at KSwordLV 4 but not at 3.
            if (currentValue[1] == 0)
            {
                // Strictly above the requirement, unlike the other rows: with requirement 50,
                // stage 50 stays locked and 51 clears it.
                if (stageValue >= currentValue[0] + 1)
                {
                    if (currentValue[0] != 0)
                    {
                        FreeFlag[0, i] = 1;//free claer
                    }
                    else
                    {
                        FreeFlag[0, i] = 3;//기본검
                    }
                }
                else
                {
                    FreeFlag[0, i] = 0;//free lock
                }
            }
            else
            {
                if (currentValue[1] <= CSingleton<PlayerData>.Instance.KSwordLV + 1)
                {
                    FreeFlag[0, i] = 2;//free unlock
                }
                else
                {
                    FreeFlag[0, i] = 0;
                }
            }
        }

        if (m_Weapon != null)
        {
            m_Weapon.FreeState(0);
        }


    }

    //S프리스워드 설정
    public void FreeSArmor()
    {
        int[] powers = new int[] { CSingleton<PlayerData>.Instance.KPower,

                                    CSingleton<PlayerData>.Instance.SPower,
                                    
                                    CSingleton<PlayerData>.Instance.APower,
                                    
                                    CSingleton<PlayerData>.Instance.WPower,

                                    CSingleton<PlayerData>.Instance.DPower};

        // Sorting ascending then reversing puts the highest of the five powers first: 3, 9, 1, 4,
        // 2 becomes 9, 4, 3, 2, 1, so the S row compares against 9.
        Array.Sort(powers);
        Array.Reverse(powers);

        ObscuredInt powerValue = powers[0];

        for (int i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
        {
            ObscuredInt[] currentValue = CSingleton<ArmorDataManager>.Instance.Get_Free("S", i);

            if (currentValue[1] == 0)
            {
                if (powerValue >= currentValue[0])
                {
                    if (currentValue[0] != 0)
                    {
                        FreeFlag[1, i] = 1;//free claer
                    }
                    else
                    {
                        FreeFlag[1, i] =3;//기본검
                    }
                }
                else
                {
                    FreeFlag[1, i] = 0;//free lock
                }
            }
            else
            {
                if (currentValue[1] <= CSingleton<PlayerData>.Instance.SSwordLV + 1)
                {
                    FreeFlag[1, i] = 2;//free unlock
                }
                else
                {
                    FreeFlag[1, i] = 0;//free lock
                }
            }
        }

        if (m_Weapon != null)
        {
            m_Weapon.FreeState(1);
        }
    }

    //A프리스워드 설정
    public void FreeAArmor()
    {
        ObscuredFloat playValue = CSingleton<PlayerData>.Instance.PlayTime;

        for (ObscuredInt i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
        {
            ObscuredInt[] currentValue = CSingleton<ArmorDataManager>.Instance.Get_Free("A", i);

            if (currentValue[1] == 0)
            {
                // Slot 0 is scaled by 60 for the first seven entries and by 86400 for the rest,
                // seconds in a minute and a day, before comparing with PlayTime: 30 at index 2
                // needs 1800, 2 at index 8 needs 172800.
                if (i < 7)
                {
                    currentValue[0] *= 60;
                }
                else
                {
                    currentValue[0] *= 86400;
                }

                if (playValue >= currentValue[0])
                {
                    if (currentValue[0] != 0)
                    {
                        FreeFlag[2, i] = 1;//free claer
                    }
                    else
                    {
                        FreeFlag[2, i] = 3;//기본검
                    }
                }
                else
                {
                    FreeFlag[2, i] = 0;//free lock
                }
            }
            else
            {
                if (currentValue[1] <= CSingleton<PlayerData>.Instance.ASwordLV + 1)
                {
                    FreeFlag[2, i] = 2;//free unlock
                }
                else
                {
                    FreeFlag[2, i] = 0;//free lock
                }
            }
        }

        if (m_Weapon != null)
        {
            m_Weapon.FreeState(2);
        }
    }

    //W프리스워드 설정
    public void FreeWArmor()
    {
        ObscuredInt rebirthValue = CSingleton<PlayerData>.Instance.Rebirth;

        for (ObscuredInt i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
        {
            ObscuredInt[] currentValue = CSingleton<ArmorDataManager>.Instance.Get_Free("W", i);

            if (currentValue[1] == 0)
            {
                if (rebirthValue >= currentValue[0])
                {
                    if (currentValue[0] != 0)
                    {
                        FreeFlag[3, i] = 1;//free claer
                    }
                    else
                    {
                        FreeFlag[3, i] = 3;//기본검
                    }
                }
                else
                {
                    FreeFlag[3, i] = 0;//free lock
                }
            }
            else
            {
                if (currentValue[1] <= CSingleton<PlayerData>.Instance.WSwordLV + 1)
                {
                    FreeFlag[3, i] = 2;//free unlock
                }
                else
                {
                    FreeFlag[3, i] = 0;//free lock
                }
            }
        }

        if (m_Weapon != null)
        {
            m_Weapon.FreeState(3);
        }
    }

    //D프리스워드 설정
    public void FreeDArmor()
    {
        // The D row compares against whatever CallFreeDWeapon returns, so IdleGameManager.Instance
        // must exist before this runs.
        ObscuredInt dedCountValue = IdleGameManager.Instance.CallFreeDWeapon();

        for (ObscuredInt i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
        {
            ObscuredInt[] currentValue = CSingleton<ArmorDataManager>.Instance.Get_Free("D", i);

            if (currentValue[1] == 0)
            {
                if (dedCountValue >= currentValue[0])
                {
                    if (currentValue[0] != 0)
                    {
                        FreeFlag[4, i] = 1;//free claer
                    }
                    else
                    {
                        FreeFlag[4, i] = 3;//기본검
                    }
                }
                else
                {
                    FreeFlag[4, i] = 0;//free lock
                }
            }
            else
            {
                if (currentValue[1] <= CSingleton<PlayerData>.Instance.DSwordLV + 1)
                {
                    FreeFlag[4, i] = 2;//free unlock
                }
                else
                {
                    FreeFlag[4, i] = 0;//free lock
                }
            }
        }

        if (m_Weapon != null)
        {
            m_Weapon.FreeState(4);
        }
    }
}
