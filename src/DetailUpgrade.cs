/*
 * Fills and toggles a character detail window for one of five job letters (K, S, A, W, D), chosen
 * by a button. OnClickDetailBtn reads the letter from the clicked object's name and writes the
 * localized name, attack-speed and skill texts. It then finds the letter's index in m_Jobs and
 * uses that index to pick the skill label, class marker and character sprite. Next it opens the
 * window, which clears the passive names, shows that job's passive icons and fills the five
 * passive slots from the job's passive levels on Enemy.Instance. DetailWindowOFF hides every job's
 * passive icons before closing, so the next opening starts with only the chosen job's set visible.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class DetailUpgrade : MonoBehaviour
{
    //캐릭터
    [SerializeField]
    private GameObject Window;                  //창
    [SerializeField]
    private UILabel Name;                       //이름
    [SerializeField]
    private UILabel Speed;                      //평타속도
    [SerializeField]
    private UILabel Skill1;                     //스킬이름
    [SerializeField]
    private UILabel[] Skill2;                   //스킬설명

    [SerializeField]
    private GameObject[] Class;                 //직업표시
    [SerializeField]
    private UILabel Introduce;                  //캐해

    [SerializeField]
    private UISprite[] PimgK;                   //이미지 (KSAWD)
    [SerializeField]
    private UISprite[] PimgS;                   //이미지 (KSAWD)
    [SerializeField]
    private UISprite[] PimgA;                   //이미지 (KSAWD)
    [SerializeField]
    private UISprite[] PimgW;                   //이미지 (KSAWD)
    [SerializeField]
    private UISprite[] PimgD;                   //이미지 (KSAWD)
    [SerializeField]
    private UILabel[] Pname;                    //패시브 이름
    [SerializeField]
    private UILabel[] Ptext;                    //패시브 설명
    [SerializeField]
    private UILabel[] Plv;                      //패시브 레벨
    [SerializeField]
    private UILabel[] PUnlocklv;                //언락레벨

    public UISprite m_Character;                //캐릭터 이미지

    /// <summary>
    /// Opaque black, used to tint the icon of a passive whose level is 0.
    /// </summary>
    private Color unlockcolor = new Color(0/255f, 0/255f, 0/255f, 255/255f);


    /// <summary>
    /// Job letters whose positions 0 to 4 index Skill2, Class, the player's armor flag and armor
    /// index arrays, and the costume path segments. Its length of five is also used as the passive
    /// slot count in PnameSet.
    /// </summary>
    ObscuredString[] m_Jobs = new ObscuredString[] { "K", "S", "A", "W", "D" };

    #region PASSIVE
    /// <summary>
    /// Plays a sound, blanks all five passive names and activates the window. It runs before
    /// PnameSet, which writes names only for unlocked passives, so a locked slot shows an empty
    /// name rather than one left from a previously shown job.
    /// </summary>
    void DetailWindowOn()
    {
        SoundGM.Instance.CallSound_1();
        Pname[0].text = string.Empty;
        Pname[1].text = string.Empty;
        Pname[2].text = string.Empty;
        Pname[3].text = string.Empty;
        Pname[4].text = string.Empty;
        Window.SetActive(true);
    }

    /// <summary>
    /// Public close handler: plays a sound and deactivates all five icons of every job, so
    /// whichever job is opened next shows only the set PimgSet turns on.
    /// </summary>
    public void DetailWindowOFF()
    {
        SoundGM.Instance.CallSound_2();
        for (int i = 0; i < 5; i++)
        {
            PimgK[i].gameObject.SetActive(false);
            PimgS[i].gameObject.SetActive(false);
            PimgA[i].gameObject.SetActive(false);
            PimgW[i].gameObject.SetActive(false);
            PimgD[i].gameObject.SetActive(false);
        }
        Window.SetActive(false);
    }

    /// <summary>
    /// Fills the level, name and description of five passive slots for one job, reading each level
    /// from that job's object on Enemy.Instance. A level of 0 shows the unlock label, tints the
    /// icon black, hides the level label and sets the description to question marks. Otherwise the
    /// icon is white, and the description value is a per-slot base, raised by the class bonus,
    /// times the level.
    /// </summary>
    void PnameSet(ObscuredString _class)
    {
        // K
        if (StringManager.Instance.Compare(_class, "K"))
        {
            for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
            {
                Plv[i].text = StringManager.Instance.Concat("LV.", Enemy.Instance.knight.KPassiveLV(i).ToString());

                // The class bonus is a fraction added onto the base: with a bonus of 0.1, a base
                // of 20 becomes 22.
                float _ability = AccAbility.Instance.Get_Ability("K", 15);

                if (Enemy.Instance.knight.KPassiveLV(i) == 0)
                {
                    PUnlocklv[i].gameObject.SetActive(true);
                    PimgK[i].color = unlockcolor;
                    Plv[i].gameObject.SetActive(false);
                    Ptext[i].text = "???";
                }
                else
                {
                    Pname[i].text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_name_k"));
                    PUnlocklv[i].gameObject.SetActive(false);
                    // 255/255 is integer division giving 1, so every channel is 1 and the icon is
                    // drawn opaque white, untinted.
                    PimgK[i].color = new Color(255/255, 255/255, 255/255, 255/255);
                    Plv[i].gameObject.SetActive(true);
                    float setTxtValue = 20f;

                    // Base per slot for K is 20 for slots 0 and 1, then 9, 7 and 30. For example,
                    // slot 2 with a bonus of 0.5 gives 9 + 4.5 = 13.5, and at level 3 the shown
                    // value is 40.5.
                    if (i == 2)
                        setTxtValue = 9f;
                    else if (i == 3)
                        setTxtValue = 7f;
                    else if (i == 4)
                        setTxtValue = 30f;

                    setTxtValue += setTxtValue * _ability;

                    ObscuredString text = string.Empty;
                    // Slot 0 appends the number and a closing "%)" after the localized comment,
                    // while the other slots pass the number into the comment as a format argument.
                    if (i == 0)
                        text = StringManager.Instance.Concat(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_k")), (setTxtValue * Enemy.Instance.knight.KPassiveLV(i)).ToString(), "%)");
                    else
                        text = StringManager.Instance.Format(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_k")), setTxtValue * Enemy.Instance.knight.KPassiveLV(i));
                    Ptext[i].text = text;

                }
            }
        }
        // S
        else if (StringManager.Instance.Compare(_class, "S"))
        {
            for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
            {
                Plv[i].text = StringManager.Instance.Concat("LV.", Enemy.Instance.assassin.SPassiveLV(i).ToString());

                float _ability = AccAbility.Instance.Get_Ability("S", 15);

                if (Enemy.Instance.assassin.SPassiveLV(i) == 0)
                {
                    PUnlocklv[i].gameObject.SetActive(true);
                    PimgS[i].color = unlockcolor;
                    Plv[i].gameObject.SetActive(false);
                    Ptext[i].text = "???";
                }
                else
                {
                    Pname[i].text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_name_s"));
                    PUnlocklv[i].gameObject.SetActive(false);
                    PimgS[i].color = new Color(255/255, 255/255, 255/255, 255/255);
                    Plv[i].gameObject.SetActive(true);
                    float setTxtValue = 20f;

                    // Base per slot for S is 20, 10, 6, 12 and 200, followed by the same bonus and
                    // level scaling.
                    if (i == 1)
                        setTxtValue = 10f;
                    else if (i == 2)
                        setTxtValue = 6f;
                    else if (i == 3)
                        setTxtValue = 12f;
                    else if (i == 4)
                        setTxtValue = 200f;

                    setTxtValue += setTxtValue * _ability;

                    // The localized comment key is built from the 1-based slot number and the job
                    // suffix, for example str_passive3_comment_s for slot 2.
                    ObscuredString text = StringManager.Instance.Format(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_s")), setTxtValue * Enemy.Instance.assassin.SPassiveLV(i));

                    Ptext[i].text = text;
                }
            }
        }
        // A
        else if (StringManager.Instance.Compare(_class, "A"))
        {
            for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
            {
                Plv[i].text = StringManager.Instance.Concat("LV.", Enemy.Instance.archer.APassiveLV(i).ToString());

                float _ability = AccAbility.Instance.Get_Ability("A", 15);

                if (Enemy.Instance.archer.APassiveLV(i) == 0)
                {
                    PUnlocklv[i].gameObject.SetActive(true);
                    PimgA[i].color = unlockcolor;
                    Plv[i].gameObject.SetActive(false);
                    Ptext[i].text = "???";
                }
                else
                {
                    Pname[i].text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_name_a"));
                    PUnlocklv[i].gameObject.SetActive(false);
                    PimgA[i].color = new Color(255/255, 255/255, 255/255, 255/255);
                    Plv[i].gameObject.SetActive(true);
                    float setTxtValue = 20f;

                    // Base per slot for A is 20, 6, 10, 20 and 25.
                    if (i == 1)
                        setTxtValue = 6f;
                    else if (i == 2)
                        setTxtValue = 10f;
                    else if (i == 3)
                        setTxtValue = 20f;
                    else if (i == 4)
                        setTxtValue = 25f;

                    setTxtValue += setTxtValue * _ability;

                    ObscuredString text = StringManager.Instance.Format(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_a")), setTxtValue * Enemy.Instance.archer.APassiveLV(i));

                    Ptext[i].text = text;
                }
            }
        }
        // W
        else if (_class == "W")
        {
            for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
            {
                Plv[i].text = StringManager.Instance.Concat("LV.", Enemy.Instance.wizard.WPassiveLV(i).ToString());

                float _ability = AccAbility.Instance.Get_Ability("W", 15);

                if (Enemy.Instance.wizard.WPassiveLV(i) == 0)
                {
                    PUnlocklv[i].gameObject.SetActive(true);
                    PimgW[i].color = unlockcolor;
                    Plv[i].gameObject.SetActive(false);
                    Ptext[i].text = "???";
                }
                else
                {
                    Pname[i].text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_name_w"));
                    PUnlocklv[i].gameObject.SetActive(false);
                    PimgW[i].color = new Color(255/255, 255/255, 255/255, 255/255);
                    Plv[i].gameObject.SetActive(true);
                    float setTxtValue = 20f;
                    // Base per slot for W is 20, 20, 10, 20 and 15.
                    if (i == 1)
                        setTxtValue = 20f;
                    else if (i == 2)
                        setTxtValue = 10f;
                    else if (i == 3)
                        setTxtValue = 20f;
                    else if (i == 4)
                        setTxtValue = 15f;

                    setTxtValue += setTxtValue * _ability;

                    ObscuredString text = StringManager.Instance.Format(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_w")), setTxtValue * Enemy.Instance.wizard.WPassiveLV(i));

                    Ptext[i].text = text;
                }
            }
        }
        // D
        else if (_class == "D")
        {
            for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
            {
                Plv[i].text = StringManager.Instance.Concat("LV.", Enemy.Instance.doctor.DPassiveLV(i).ToString());

                float _ability = AccAbility.Instance.Get_Ability("D", 15);

                if (Enemy.Instance.doctor.DPassiveLV(i) == 0)
                {
                    PUnlocklv[i].gameObject.SetActive(true);
                    PimgD[i].color = unlockcolor;
                    Plv[i].gameObject.SetActive(false);
                    Ptext[i].text = "???";
                }
                else
                {
                    Pname[i].text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_name_d"));
                    PUnlocklv[i].gameObject.SetActive(false);
                    PimgD[i].color = new Color(255/255, 255/255, 255/255, 255/255);
                    Plv[i].gameObject.SetActive(true);
                    float setTxtValue = 20f;

                    // Base per slot for D is 20, 5, 15, 250 and 15.
                    if (i == 1)
                        setTxtValue = 5f;
                    else if (i == 2)
                        setTxtValue = 15f;
                    else if (i == 3)
                        setTxtValue = 250f;
                    else if (i == 4)
                        setTxtValue = 15f;

                    setTxtValue += setTxtValue * _ability;

                    ObscuredString text = StringManager.Instance.Format(StringManager.Instance.GetString(StringManager.Instance.Concat("str_passive", (i+1).ToString(), "_comment_d")), setTxtValue * Enemy.Instance.doctor.DPassiveLV(i));
                    Ptext[i].text = text;
                }
            }
        }
    }
    #endregion

    // 패시브 이미지 표시
    void PimgSet(ObscuredString _class)
    {
        // K
        if (StringManager.Instance.Compare(_class, "K"))
        {
            // Activates the five icons of the matching job; a letter outside K, S, A, W and D
            // matches no branch and leaves all icons as they are.
            for (int i = 0; i < 5; i++)
            {
                PimgK[i].gameObject.SetActive(true);
            }
        }
        // S
        else if (StringManager.Instance.Compare(_class, "S"))
        {
            for (int i = 0; i < 5; i++)
            {
                PimgS[i].gameObject.SetActive(true);
            }
        }
        // A
        else if (StringManager.Instance.Compare(_class, "A"))
        {
            for (int i = 0; i < 5; i++)
            {
                PimgA[i].gameObject.SetActive(true);
            }
        }
        // W
        else if (StringManager.Instance.Compare(_class, "W"))
        {
            for (int i = 0; i < 5; i++)
            {
                PimgW[i].gameObject.SetActive(true);
            }
        }
        // D
        else if (StringManager.Instance.Compare(_class, "D"))
        {
            for (int i = 0; i < 5; i++)
            {
                PimgD[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Click handler whose argument's GameObject name must be a job letter. That name forms both
    /// the lowercase suffix of the localized keys and the value matched against m_Jobs.
    /// </summary>
    public void OnClickDetailBtn(GameObject obj)
    {
        ObscuredString type = obj.name;
        // For example, an object named W reads str_job_w, str_speed_w and str_skillname_w.
        Name.text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_job_", type.ToString().ToLower()));
        Speed.text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_speed_", type.ToString().ToLower()));
        Skill1.text = StringManager.Instance.GetString(StringManager.Instance.Concat("str_skillname_", type.ToString().ToLower()));
        ObscuredString setDmgValueStr = string.Empty;
        ObscuredString setABValueStr = string.Empty;
        ObscuredString skillCommentStr = StringManager.Instance.GetString(StringManager.Instance.Concat("str_skillcomment_", type.ToString().ToLower()));

        // Each job supplies a damage number and, except D, a second number; both are truncated to
        // int before comma grouping.
        switch ((string)type)
        {
            case "K":
                setDmgValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.knight.SkillDmg());
                setABValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.knight.SkillAB2());
                break;
            case "S":
                setDmgValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.assassin.SkillDmg());
                setABValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.assassin.SkillAB2());
                break;
            case "A":
                setDmgValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.archer.SkillDmg());
                setABValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.archer.StunRate());
                break;
            case "W":
                setDmgValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.wizard.SkillDmg());
                // The cast binds before the division, so the value is truncated and then
                // integer-divided: 125.7 becomes 125 and then 12.
                setABValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.wizard.SkillAB2() / 10);
                break;
            case "D":
                setDmgValueStr = StringManager.Instance.AddComma((int)Enemy.Instance.doctor.SkillDmg());
                // D sets no second number, which matches the one-argument format used for the last
                // m_Jobs entry below.
                break;
        }

        // Finds the letter's index. A name not in m_Jobs matches nothing, so the labels set above
        // change but the window does not open.
        for(ObscuredInt i = 0 ; i < m_Jobs.Length ; i++ )
        {
            if( StringManager.Instance.Compare( m_Jobs[i] , type ) )
            {
                // D is last in m_Jobs, so its comment is formatted with the damage value alone;
                // the other jobs pass the damage and then the second number as arguments.
                if(i == m_Jobs.Length - 1)
                {
                    Skill2[i].text = string.Format(skillCommentStr, setDmgValueStr);
                }
                else
                {
                    Skill2[i].text = string.Format(skillCommentStr, setDmgValueStr, setABValueStr);
                }

                SKillLabelOnOff(i);
                SetClassImage(i);
                SetCharacterImage(i);
                Introduce.text = JobIntroduce(m_Jobs[i]);
                DetailWindowOn();
                // PimgSet turns on the job's icons, and PnameSet then tints and labels them by
                // level.
                PimgSet(m_Jobs[i]);
                PnameSet(m_Jobs[i]); 
                break;
            }
        }
    }

    ObscuredString JobIntroduce(ObscuredString type)
    {
        return StringManager.Instance.GetString(StringManager.Instance.Concat("str_introduce_", type.ToString().ToLower()));
    }

    void SetCharacterImage(ObscuredInt idx)
    {
        // The player's armor flag for this job picks either the shop atlas or the normal armor
        // atlas.
        m_Character.atlas = PlayerData.Instance.NowArmorFlag[idx] ? DataManager.Instance.m_ShopArmorAtlas : DataManager.Instance.m_NormalArmorAtlas;
        if (PlayerData.Instance.NowArmorFlag[idx])
        {
            // With the flag set, the costume's PATH is split on '/', and the segment at the job
            // index becomes the sprite name, so the path holds one segment per job in m_Jobs
            // order; for idx 2 (A), the third segment is used.
            var names = GameDataManager.GetCostumeArmorListForCloset()[PlayerData.Instance.NowArmorIdx[idx]].PATH.ToString().Split(new char[] { '/' });
            m_Character.spriteName = names[idx];
        }
        else
        {
            // Otherwise, the sprite name comes from the job letter and the player's armor index
            // for that job.
            m_Character.spriteName = ArmorDataManager.Instance.Get_SpriteName(m_Jobs[idx], PlayerData.Instance.NowArmorIdx[idx]).ToString();
        }
        // Resizes the widget to the chosen sprite's native pixel size.
        m_Character.MakePixelPerfect();
    }

    void SetClassImage(ObscuredInt idx)
    {
        for (ObscuredInt i = 0; i < Class.Length; i++)
        {
            // Activates only the marker whose index equals idx and deactivates the rest; an idx
            // beyond the array leaves all of them off.
            Class[i].SetActive(i == idx);
        }
    }

    /// <summary>
    /// Shows only the skill description label for the given job index and hides the others.
    /// </summary>
    void SKillLabelOnOff(ObscuredInt jobIdx)
    {
        for (int i = 0; i < Skill2.Length; i++)
        {
            Skill2[i].gameObject.SetActive(i == jobIdx);
        }
    }
}
