/*
 * Runs a panel that lists materials and catalysts, lets the player break held units down into
 * magic powder, and lets them spend powder on random batches of materials and gold. The selected
 * list row is kept in m_SelectedIdx, which the detail panel, the info popup and the breakdown
 * coroutines all read; indices below 38 map to PlayerData.m_Material through
 * DataManager.ExecReturnIdx, and higher ones map to m_Catal offset by 38. Each breakdown subtracts
 * units, saves the new count in ObscuredPrefs under an "Ingredient_" or "Catalyst_" key, and rolls
 * ExecReturnCnt once per unit to add powder. Setting then refreshes the label, the list and the
 * Sword item sets. Setup runs in OnEnable only when DataManager.m_MaterialActive is set, and
 * OnDisable clears the list view handlers so the next enable can attach them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class MaterialManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one Instance returns.
    /// </summary>
    static MaterialManager m_Instance = null;

    List<int> m_List = new List<int>();

    public CUIListView m_ListView = null;

    public UILabel m_PowderCntLabel = null;

    /// <summary>
    /// Row index into m_MaterialList, or -1 when nothing is selected; OnDisable resets it to -1,
    /// and every lookup keyed on the selection reads it.
    /// </summary>
    ObscuredInt m_SelectedIdx = -1;

    public UILabel m_NameLabel = null;
    public UILabel[] m_CommentLabel = null;

    public GameObject[] m_SelectedObj = null;

    /// <summary>
    /// Quick-repeat buttons that Regret shows according to the remaining count and that BtnActive
    /// hides again two seconds later.
    /// </summary>
    public GameObject m_10Btn = null, m_100Btn = null, m_1000Btn = null;

    public GameObject m_LockObj = null;

    public GameObject m_InfoParent = null;
    public GameObject m_InfoObj = null;
    public UISprite m_InfoImage = null;
    public UILabel m_InfoNameLabel = null;
    public GameObject m_InfoBox = null;
    /// <summary>
    /// Three reusable condition cells, built once in Awake and turned on or off by the info popup
    /// instead of being created per open.
    /// </summary>
    GameObject[] m_InfoCell;

    /// <summary>
    /// Handle of the running BtnActive timer, kept so a new breakdown can stop the old timer and
    /// start over.
    /// </summary>
    Coroutine m_Coroutine;

    List<Materials> m_MaterialList = new List<Materials>();

    public static MaterialManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Creates the cell pool before any OnEnable can run, because OnClickInfoBtn and
    /// OnClickCloseInfoBtn index m_InfoCell directly.
    /// </summary>
    void Awake()
    {
        m_Instance = this;

        m_InfoObj.SetActive(false);

        m_MaterialList = GameDataManager.GetMaterialsBySysNo();

        // Three matches the largest layout GetVector returns, so every position it produces has a
        // cell.
        int cellCount = 3;
        m_InfoCell = new GameObject[cellCount];
        for (int i = 0; i < cellCount; i++)
        {
            GameObject obj = Instantiate(m_InfoBox, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            obj.transform.parent = m_InfoParent.transform;
            m_InfoCell[i] = obj;
            m_InfoCell[i].SetActive(false);
        }
    }

    /// <summary>
    /// Builds the list only when DataManager.m_MaterialActive is set, and starts with the first
    /// selection object shown and the second hidden, as if no row were selected.
    /// </summary>
    void OnEnable()
    {

        if (CSingleton<DataManager>.Instance.m_MaterialActive)
        {
            SetListView();
            SetPowderCnt();

            m_SelectedObj[0].SetActive(true);
            m_SelectedObj[1].SetActive(false);
        }
    }

    /// <summary>
    /// Clearing the two delegates matters because SetListView attaches its handlers with +=;
    /// without this step each re-enable would stack another copy of every handler.
    /// </summary>
    void OnDisable()
    {

        if (CSingleton<DataManager>.Instance.m_MaterialActive)
        {
            CSingleton<DataManager>.Instance.m_MaterialActive = false;
        }

        IdleGameManager.Instance.ResetPowderCnt();
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;

        m_SelectedIdx = -1;

        m_InfoObj.SetActive(false);
    }

    /// <summary>
    /// Shows the current powder total with thousands separators from StringManager.AddComma.
    /// </summary>
    void SetPowderCnt()
    {
        m_PowderCntLabel.text = CSingleton<StringManager>.Instance.AddComma(CSingleton<PlayerData>.Instance.MagicPowder);
    }

    /// <summary>
    /// Wires the list view to m_MaterialList, then calls Init so the view can ask for the item
    /// count and fill its rows.
    /// </summary>
    void SetListView()
    {
        m_ListView.OnUpdateItem += (idx, obj) =>
        {
            MaterialItemManager item = obj.GetComponent<MaterialItemManager>();

            // Both callbacks do the same thing: store the clicked index, refresh the list so each
            // row is redrawn against the new m_SelectedIdx passed as the last argument, and fill
            // the detail panel.
            item.SetData(m_MaterialList, idx, (selected_idx) =>
            {
                m_SelectedIdx = selected_idx;
                m_ListView.Refresh();

                SetItemInfo(m_MaterialList[selected_idx]);
            }, (selected_idx) =>
            {
                m_SelectedIdx = selected_idx;
                m_ListView.Refresh();

                SetItemInfo(m_MaterialList[selected_idx]);
            }, m_SelectedIdx);
        };

        m_ListView.OnGetItemCount += () =>
        {
            return m_MaterialList.Count;
        };

        m_ListView.Init();
    }

    /// <summary>
    /// Switches to the selected-state objects and hides the quick-repeat buttons until a breakdown
    /// shows them again.
    /// </summary>
    void SetItemInfo(Materials material)
    {
        m_SelectedObj[0].SetActive(false);
        m_SelectedObj[1].SetActive(true);

        m_10Btn.SetActive(false);
        m_100Btn.SetActive(false);
        m_1000Btn.SetActive(false);

        m_NameLabel.text = material.NAME;

        // Fills one comment label per entry of material.COMMENT, so COMMENT needs at least as many
        // entries as there are labels.
        for (int i = 0; i < m_CommentLabel.Length; i++)
        {
            m_CommentLabel[i].text = material.COMMENT[i];
        }

        // Reads the held count with the same 38 split the breakdown code uses; for example, index
        // 40 reads m_Catal[2].
        ObscuredInt num = 0;
        if (m_SelectedIdx < 38)
        {
            num = CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx)];
        }
        else
        {
            num = CSingleton<PlayerData>.Instance.m_Catal[m_SelectedIdx - 38];
        }

        // The lock overlay appears when the per-index "material_lock_" pref is set or when nothing
        // is held, so a zero count looks the same as a locked entry.
        ObscuredString key = CSingleton<StringManager>.Instance.Concat("material_lock_", m_SelectedIdx.ToString());
        m_LockObj.SetActive(ObscuredPrefs.GetBool(key) || num <= 0);
    }

    /// <summary>
    /// Returns layout offsets for one to three condition cells, centred on zero at a fixed height;
    /// any other count gives an empty list, so no cells are shown.
    /// </summary>
    List<Vector2> GetVector(ObscuredInt cnt)
    {
        List<Vector2> p = new List<Vector2>();
        switch (cnt)
        {
            case 1:
                p.Add(new Vector2(0, -40));
                break;
            case 2:
                p.Add(new Vector2(-120, -40));
                p.Add(new Vector2(120, -40));
                break;
            case 3:
                p.Add(new Vector2(-200, -40));
                p.Add(new Vector2(0, -40));
                p.Add(new Vector2(200, -40));
                break;
        }

        return p;
    }

    /// <summary>
    /// Needs m_SelectedIdx to point into m_MaterialList. It hides every cell first so a material
    /// with fewer conditions does not leave cells from a previous open visible.
    /// </summary>
    public void OnClickInfoBtn()
    {
        OnClickCloseInfoBtn();
        m_InfoObj.SetActive(true);

        Materials material = m_MaterialList[m_SelectedIdx];

        m_InfoImage.spriteName = material.IMAGE;
        m_InfoImage.MakePixelPerfect();

        m_InfoNameLabel.text = material.NAME;

        // For two conditions, cells 0 and 1 go to x = -120 and x = 120 and are labelled steps 1
        // and 2.
        List<Vector2> pos = GetVector(material.CONDITION.Count);

        for (int i = 0; i < pos.Count; i++)
        {
            MaterialInfoCellManager cell = m_InfoCell[i].GetComponent<MaterialInfoCellManager>();
            cell.SetPosition(pos[i]);
            cell.SetImage(material.CONDITION[i]);
            cell.SetStep(i + 1);

            m_InfoCell[i].SetActive(true);
        }

        pos.Clear();
    }

    /// <summary>
    /// Hides all pooled cells and the popup, and also serves as the reset step at the start of
    /// OnClickInfoBtn.
    /// </summary>
    public void OnClickCloseInfoBtn()
    {

        for (int i = 0; i < m_InfoCell.Length; i++)
        {
            m_InfoCell[i].SetActive(false);
        }

        m_InfoObj.SetActive(false);
    }

    /// <summary>
    /// Breaks down a single unit of the selected entry and refreshes only if the breakdown went
    /// through.
    /// </summary>
    public void OnClickRegreBtn()
    {
        ExecRegret(1, (flag) =>
        {
            if (flag)
            {
                Setting();
            }
        });
    }

    /// <summary>
    /// Passes 100 units to ExecRegret.
    /// </summary>
    public void OnClickRegret10Btn()
    {
        ExecRegret(100, (flag) =>
        {
            if (flag)
            {
                Setting();
            }
        });
    }

    /// <summary>
    /// Passes 1000 units to ExecRegret.
    /// </summary>
    public void OnClickRegret100Btn()
    {
        ExecRegret(1000, (flag) =>
        {
            if (flag)
            {
                Setting();
            }
        });
    }

    /// <summary>
    /// Passes 0, which Regret treats as every held unit of the selected entry.
    /// </summary>
    public void OnClickRegret1000Btn()
    {
        ExecRegret(0, (flag) =>
        {
            if (flag)
            {
                Setting();
            }
        });
    }

    /// <summary>
    /// Passing true skips the powder label and list refresh but still calls the five Sword item
    /// init methods.
    /// </summary>
    public void Setting(bool flag = false)
    {
        if (!flag)
        {
            SetPowderCnt();
            m_ListView.Refresh();
        }

        Sword.Instance.KSwordItemInit();
        Sword.Instance.SSwordItemInit();
        Sword.Instance.ASwordItemInit();
        Sword.Instance.WSwordItemInit();
        Sword.Instance.DSwordItemInit();
    }

    /// <summary>
    /// Asks for confirmation first; only the yes callback starts AllRegret, and the other two
    /// callbacks just close the popup.
    /// </summary>
    public void OnClickAllRegretBtn()
    {
        IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_popup_material_all_regret"), () =>
        {
            IdleGameManager.Instance.cpopup.Hide();

            LoadingSpinManager.Instance.Show();
            StartCoroutine(AllRegret());
        }, () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
        }, null, () =>
        {
            IdleGameManager.Instance.cpopup.Hide();
        });
    }

    /// <summary>
    /// Breaks down every entry that is not locked, at most 5000 units per entry per run, then plays
    /// one gain effect for the whole powder difference.
    /// </summary>
    IEnumerator AllRegret()
    {
        yield return new WaitForSeconds(0.1f);

        ObscuredInt nowPowder = CSingleton<PlayerData>.Instance.MagicPowder;

        // The loop index doubles as the list index, so the lock key, the 38 split and the
        // ExecReturnCnt roll all follow list order.
        for (ObscuredInt i = 0; i < m_MaterialList.Count; i++)
        {
            ObscuredInt cnt = 0;
            ObscuredString key = CSingleton<StringManager>.Instance.Concat("material_lock_", i.ToString());

            if (!ObscuredPrefs.GetBool(key))
            {
                if (i < 38)
                {
                    cnt = CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(i)];
                }
                else if (i > 37)
                {
                    cnt = CSingleton<PlayerData>.Instance.m_Catal[i - 38];
                }

                if (cnt > 0)
                {
                    // With 7200 held, 5000 are removed and 2200 remain for a later run.
                    if (cnt > 5000)
                    {
                        cnt = 5000;
                    }

                    if (i < 38)
                    {
                        CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(i)] -= cnt;

                        ObscuredString countKey = CSingleton<StringManager>.Instance.Concat("Ingredient_", CSingleton<DataManager>.Instance.ExecReturnIdx(i).ToString());

                        ObscuredPrefs.SetInt(countKey, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(i)]);
                    }
                    else
                    {
                        CSingleton<PlayerData>.Instance.m_Catal[i - 38] -= cnt;

                        // The key number is i - 37, so catalyst slot 0 (i = 38) is saved as
                        // "Catalyst_1", matching Regret's idx + 1.
                        ObscuredString countKey = CSingleton<StringManager>.Instance.Concat("Catalyst_", (i - 37).ToString());

                        ObscuredPrefs.SetInt(countKey, CSingleton<PlayerData>.Instance.m_Catal[i - 38]);
                    }

                    // Powder comes from one ExecReturnCnt roll per unit. Passing false makes it
                    // use i rather than the current selection.
                    for (ObscuredInt k = 0; k < cnt; k++)
                    {
                        CSingleton<PlayerData>.Instance.MagicPowder += ExecReturnCnt(i, false);
                    }
                }
            }
        }

        // The effect gets the net gain since the coroutine started, not a per-entry amount.
        ObscuredInt total = CSingleton<PlayerData>.Instance.MagicPowder;
        IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().GetMagicPowder(total - nowPowder);

        Setting(false);

        yield return new WaitForSeconds(0.1f);

        LoadingSpinManager.Instance.Hide();
    }

    /// <summary>
    /// The spinner is shown here only for the take-all case (cnt 0), but Regret always hides it
    /// when it finishes.
    /// </summary>
    void ExecRegret(ObscuredInt cnt, Action<ObscuredBool> callback)
    {
        if (cnt <= 0)
        {
            LoadingSpinManager.Instance.Show();
        }
        StartCoroutine(Regret(cnt, callback));
    }

    /// <summary>
    /// Selection and counts are read after the first 0.1 second wait, so the row selected at that
    /// moment is the one broken down.
    /// </summary>
    IEnumerator Regret(ObscuredInt cnt, Action<ObscuredBool> callback = null)
    {
        yield return new WaitForSeconds(0.1f);
        ObscuredInt nowPowder = CSingleton<PlayerData>.Instance.MagicPowder;

        ObscuredInt num = 0;
        ObscuredInt idx = m_SelectedIdx - 38;
        if (m_SelectedIdx < 38)
        {
            num = CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx)];
        }
        else
        {
            num = CSingleton<PlayerData>.Instance.m_Catal[idx];
        }

        // Take-all: with 250 held and cnt 0, cnt becomes 250 and the check below passes.
        if (cnt <= 0)
        {
            cnt = num;
        }

        // A request larger than the held count changes nothing and reports false, so Setting is
        // not called.
        if (num >= cnt)
        {
            if (m_SelectedIdx < 38)
            {
                CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx)] -= cnt;

                ObscuredString countKey = CSingleton<StringManager>.Instance.Concat("Ingredient_", CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx).ToString());

                ObscuredPrefs.SetInt(countKey, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx)]);
            }
            else
            {
                CSingleton<PlayerData>.Instance.m_Catal[idx] -= cnt;

                ObscuredString countKey = CSingleton<StringManager>.Instance.Concat("Catalyst_", (idx + 1).ToString());
                ObscuredPrefs.SetInt(countKey, CSingleton<PlayerData>.Instance.m_Catal[idx]);
            }

            // Each removed unit gets its own roll with useSelected true, so the index argument is
            // ignored and the selection decides the table.
            for (ObscuredInt i = 0; i < cnt; i++)
            {
                CSingleton<PlayerData>.Instance.MagicPowder += ExecReturnCnt(m_SelectedIdx, true);
            }

            if (callback != null)
            {
                callback(true);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
        }

        // The gain effect only plays when the whole held amount was taken, either by take-all or
        // by a request equal to the count.
        if (num == cnt)
        {
            ObscuredInt total = CSingleton<PlayerData>.Instance.MagicPowder;
            IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().GetMagicPowder(total - nowPowder);
        }

        ObscuredInt remaining = 0;

        if (m_SelectedIdx < 38)
        {
            remaining = CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(m_SelectedIdx)];
        }
        else
        {
            remaining = CSingleton<PlayerData>.Instance.m_Catal[idx];
        }

        // With 150 left, the lock shows off, m_1000Btn is on, m_10Btn is on and m_100Btn is off;
        // with 0 left, only the lock shows.
        m_LockObj.SetActive(remaining <= 0);

        m_1000Btn.SetActive(remaining > 0);
        m_100Btn.SetActive(remaining >= 1000);
        m_10Btn.SetActive(remaining >= 100);

        // Both branches start a fresh timer, but an earlier timer is stopped first so it cannot
        // hide the buttons too soon.
        if (m_Coroutine != null)
        {
            StopCoroutine(m_Coroutine);
            m_Coroutine = StartCoroutine(BtnActive());
        }
        else
        {
            m_Coroutine = StartCoroutine(BtnActive());
        }

        yield return new WaitForSeconds(0.2f);

        LoadingSpinManager.Instance.Hide();
    }

    /// <summary>
    /// Hides all three quick-repeat buttons two seconds after the last breakdown.
    /// </summary>
    IEnumerator BtnActive()
    {
        yield return new WaitForSeconds(2.0f);

        m_10Btn.SetActive(false);
        m_100Btn.SetActive(false);
        m_1000Btn.SetActive(false);
    }

    /// <summary>
    /// Returns the powder for one unit, using a 1-based number taken from the selection or from
    /// index. The low tables are random and the higher numbers give fixed amounts.
    /// </summary>
    ObscuredInt ExecReturnCnt(ObscuredInt index, ObscuredBool useSelected)
    {
        ObscuredInt num = m_SelectedIdx + 1;

        if (!useSelected)
        {
            num = index + 1;
        }

        ObscuredInt cnt = 0;

        // Range(0, 100) on integers returns 0 to 99, so each threshold below is a percentage.
        ObscuredInt randCnt = UnityEngine.Random.Range(0, 100);

        // Numbers 1 to 30 split into bands. The first two bands return 1 with a 45% or 23% chance
        // and 0 otherwise; the others return three values with 50/30/20% odds. For example, number
        // 3 gives 3, 4 or 5.
        if (num == 1 || num == 5 || num == 9 ||
            num == 10 || num == 16 || num == 18 || num == 24 ||
            num == 26 || num == 28 || num == 30)
        {
            if (randCnt < 45)
            {
                cnt = 1;
            }
            else
            {
                cnt = 0;
            }
        }
        else if (num == 2 || num == 8 ||
            num == 11 || num == 17 || num == 19 || num == 25 ||
            num == 27 || num == 29)
        {
            if (randCnt < 23)
            {
                cnt = 1;
            }
            else
            {
                cnt = 0;
            }
        }
        else if (num == 3 || num == 12 ||
            num == 20)
        {
            if (randCnt < 50)
            {
                cnt = 3;
            }
            else if (randCnt < 80)
            {
                cnt = 4;
            }
            else
            {
                cnt = 5;
            }
        }
        else if (num == 4 || num == 13 ||
            num == 21)
        {
            if (randCnt < 50)
            {
                cnt = 4;
            }
            else if (randCnt < 80)
            {
                cnt = 5;
            }
            else
            {
                cnt = 6;
            }
        }
        else if (num == 6 || num == 14 ||
            num == 22)
        {
            if (randCnt < 50)
            {
                cnt = 5;
            }
            else if (randCnt < 80)
            {
                cnt = 6;
            }
            else
            {
                cnt = 7;
            }
        }
        else if (num == 7 || num == 15 ||
            num == 23)
        {
            if (randCnt < 50)
            {
                cnt = 6;
            }
            else if (randCnt < 80)
            {
                cnt = 7;
            }
            else
            {
                cnt = 8;
            }
        }
        else if (num == 31 || num == 32 ||
            num == 33)
        {
            // Numbers 31 to 41 give fixed amounts, and any other number, including values of 42 or
            // more, falls through to 3000.
            if (num == 31)
            {
                cnt = 30;
            }
            else if (num == 32)
            {
                cnt = 60;
            }
            else
            {
                cnt = 90;
            }
        }
        else if (num == 34 || num == 35 ||
            num == 36 || num == 37 ||
            num == 38)
        {
            cnt = 90;
        }
        else if (num == 39)
        {
            cnt = 50;
        }
        else if (num == 40)
        {
            cnt = 100;
        }
        else if (num == 41)
        {
            cnt = 200;
        }
        else
        {
            cnt = 3000;
        }

        return cnt;
    }

    /// <summary>
    /// Spends powder in 20-unit rolls. Each roll picks one material slot or a gold payout, and the
    /// totals are then passed to the result screen.
    /// </summary>
    public void OnClickCombineBtn()
    {
        SoundGM.Instance.CallSound_3();

        // Fewer than 20 powder cannot pay for a single roll, so only a notice is shown.
        if (CSingleton<PlayerData>.Instance.MagicPowder < 20)
        {
            Notice.Instance.OpenPowderNotice();
            return;
        }

        ObscuredDouble gold = 0;

        // Slot indices written below go up to 25, which is the gold counter.
        ObscuredInt[] material = new ObscuredInt[GameDataManager.GetCombineList().Count + 2];

        // With 1050 powder, cnt is 52 and 1040 is deducted up front, leaving 10; the cap limits
        // one click to 50000 rolls.
        ObscuredInt cnt = CSingleton<PlayerData>.Instance.MagicPowder / 20;

        if (cnt > 50000)
        {
            cnt = 50000;
        }

        CSingleton<PlayerData>.Instance.MagicPowder -= cnt * 20;
        for (ObscuredInt i = 0; i < cnt; i++)
        {
            // temp selects the band on a 0 to 9999 scale, and temp2 selects one of four slots
            // within the first three bands at 40/30/20/10%.
            ObscuredInt temp = UnityEngine.Random.Range(0, 10000);
            ObscuredInt temp2 = UnityEngine.Random.Range(0, 100);

            #region 재료 3종
            // The bands run from 0.04% to 9% each, and everything from 4714 upward (about 52.9%)
            // falls to the gold branch.
            if (temp < 800)
            {
                if (temp2 < 40)
                {
                    // 돌멩이
                    material[0]++;
                }
                else if (temp2 < 70)
                {
                    // 나무
                    material[1]++;
                }
                else if (temp2 < 90)
                {
                    // 동
                    material[2]++;
                }
                else
                {
                    // 은
                    material[3]++;
                }
            }
            else if (temp < 1500)
            {
                if (temp2 < 40)
                {
                    // 가죽
                    material[4]++;
                }
                else if (temp2 < 70)
                {
                    // 실
                    material[5]++;
                }
                else if (temp2 < 90)
                {
                    // 머리카락
                    material[6]++;
                }
                else
                {
                    // 원석
                    material[7]++;
                }
            }
            else if (temp < 2000)
            {
                if (temp2 < 40)
                {
                    // 영혼
                    material[8]++;
                }
                else if (temp2 < 70)
                {
                    // 나뭇가지
                    material[9]++;
                }
                else if (temp2 < 90)
                {
                    // 후추
                    material[10]++;
                }
                else
                {
                    // 금
                    material[11]++;
                }
            }
            else if (temp < 2900)
            {
                // 바보
                material[12]++;
            }
            else if (temp < 3400)
            {
                // 대파
                material[13]++;
            }
            else if (temp < 3600)
            {
                // 대박
                material[14]++;
            }
            #endregion
            #region 희귀 재료 + 돈
            else if (temp < 4100)
            {
                // 사파이어
                material[20]++;
            }
            else if (temp < 4200)
            {
                // 에메랄드
                material[21]++;
            }
            else if (temp < 4205)
            {
                // 루비
                material[22]++;
            }
            else if (temp < 4305)
            {
                // 생멸
                material[15]++;
            }
            else if (temp < 4405)
            {
                // 저항
                material[16]++;
            }
            else if (temp < 4505)
            {
                // 내구
                material[17]++;
            }
            else if (temp < 4605)
            {
                // 명성
                material[18]++;
            }
            else if (temp < 4705)
            {
                // 식별
                material[19]++;
            }
            else if (temp < 4710)
            {
                // 물레
                material[23]++;
            }
            else if (temp < 4714)
            {
                // 드래곤 심장
                material[24]++;
            }
            #endregion
            #region 돈
            else
            {
                // Gold scales the base from Enemy.InitGold by stage. For example, stage 15 with a
                // base of 600 gives 600, and half of that, 300, is added per roll.
                ObscuredDouble num = 0;
                ObscuredDouble baseGold = Enemy.Instance.InitGold();
                material[25]++;
                ObscuredInt stage = CSingleton<PlayerData>.Instance.Stage;

                if (stage < 10)
                {
                    num = Math.Round((double)baseGold * 2);
                }
                else if (stage == 10)
                {
                    num = Math.Round((double)baseGold / 6);
                }
                else if (stage < 20)
                {
                    num = Math.Round((double)baseGold);
                }
                else if (stage < 30)
                {
                    num = Math.Round((double)baseGold / 3);
                }
                else if (stage == 30)
                {
                    num = Math.Round((double)baseGold / 36);
                }
                else if (stage % 10 == 0)
                {
                    num = Math.Round((double)baseGold / 60);
                }
                else
                {
                    num = Math.Round((double)baseGold / 5);
                }

                ObscuredFloat mul = 0.5f;
                gold += (double)(num * mul);
            }
            #endregion
        }
        // The mission is updated with the roll count, and the callback then builds the result and
        // refreshes the display.
        GameDataManager.UpdateMission(12, "D", cnt, () =>
        {

            Setting(false);

            ObscuredString result = string.Empty;
            // Joins the slot counts into a comma-separated string in index order, with no leading
            // comma.
            for (int id = 0; id < material.Length; id++)
            {
                if (id == 0)
                {
                    result += material[id].ToString();
                }
                else
                {
                    result += "," + material[id].ToString();
                }
            }

            Sword.Instance.setting();

            IdleGameManager.Instance.GetEffect.GetComponent<GetEffect>().GetIngredient();

            // After the result screen finishes, the powder label and the list are refreshed again
            // to show the spent powder and the new counts.
            MaterialCombineManager.Instance.SetResult(cnt, result, gold, () =>
            {
                SetPowderCnt();
                m_ListView.Refresh();
            });
        });
    }
}
