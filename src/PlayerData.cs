/*
 * Holds the player's progress and the Saved helpers its properties go through. Saved fills an
 * omitted key from CallerMemberName, so a property that passes no key reads and writes under its
 * own name, and renaming it moves it to a key with nothing saved. A property stored under another
 * name passes that key in both accessors, and the two must match. Hero, GrowUpPack23,
 * MaterialCombineManager and Notice read and change these values directly, and Honor and SetDia
 * also refresh IdleGameManager's labels.
 */
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using static Saved;

/// <summary>
/// The player's state. A saved value is a property over ObscuredPrefs under the key
/// DBManager.LoadUserData reads it from (the property's name unless another key is given), so a
/// change is stored at once and storage is the one copy. The arrays are read from their keys on
/// Awake and written back when the app pauses or quits; the fields are session state.
/// </summary>
public class PlayerData : CSingleton<PlayerData>
{
    /// <summary>
    /// Read from Application.version when the component is created, and never saved.
    /// </summary>
    public ObscuredString m_GameVersion = Application.version;
    /// <summary>
    /// The dots are dropped before parsing, so "1.2.3" becomes 123; any non-digit left over makes
    /// int.Parse throw while the component is created.
    /// </summary>
    public ObscuredInt AppVersion = int.Parse(Application.version.Replace(".", ""));    // "1.0.0" is 100, as the version server counts
    public bool Setup, ApetSkill, SpetSkill, WpetSkill;
    public ObscuredBool LoginFlag, Skill3second, BangChiState;
    public ObscuredInt Saccrue, EquipedPet, TeamShield, BangChiKillCnt, BangChiDia, BangChiHonor;
    public ObscuredFloat BangChiTime, BangChiTime2;
    public ObscuredDouble BangChiGold, BangChiKey;
    /// <summary>
    /// Starts as one empty string and is a plain field, separate from the saved RelicArry string.
    /// </summary>
    public string[] LoadRelicArry = { string.Empty };

    // m_Material[i] is "Ingredient_i" (slot 0 unused), m_Catal[i] is "Catalyst_{i+1}", NowArmorIdx[i] is "NowArmorIdx{i}" and so on.
    public ObscuredInt[] m_Material = new ObscuredInt[39], m_Catal = new ObscuredInt[4], NowArmorIdx = new ObscuredInt[5], NowSwordIdx = new ObscuredInt[5];
    /// <summary>
    /// KeepArrays walks these four arrays with NowArmorIdx.Length, so all four must keep that
    /// length of 5.
    /// </summary>
    public ObscuredBool[] NowArmorFlag = new ObscuredBool[5], NowSwordFlag = new ObscuredBool[5];

    // Above 0 once a player was made or loaded on this device: TempSceneManager loads instead of making a new one.
    public ObscuredInt SYSTEM_FLAG { get => GI(); set => SI(value); }
    public ObscuredString id { get => GS(); set => SS(value); }
    public ObscuredBool LoginAutoActive { get => GB(); set => SB(value); }
    public ObscuredBool SaveGameFlag { get => GB(); set => SB(value); }
    public ObscuredBool RebirthFlag { get => GB(); set => SB(value); }
    public ObscuredInt Tuto { get => GI(); set => SI(value); }
    public ObscuredInt NewTuto { get => GI(); set => SI(value); }
    public ObscuredBool TipWoman { get => GB(); set => SB(value); }
    public ObscuredInt StoryStore { get => GI(); set => SI(value); }
    /// <summary>
    /// The key drops the m_ prefix of the name, so the getter and the setter each pass
    /// "StoyOneView".
    /// </summary>
    public ObscuredInt m_StoyOneView { get => GI("StoyOneView"); set => SI(value, "StoyOneView"); }
    public ObscuredBool StoryPrologue { get => GB(); set => SB(value); }

    /// <summary>
    /// A read decodes from ObscuredPrefs and a write stores at once, so Gold -= cost is one stored
    /// read and one stored write. Hero compares this value with a price before it spends.
    /// </summary>
    public ObscuredDouble Gold { get => GD(); set => SD(value); }
    public ObscuredDouble Key { get => GD(); set => SD(value); }
    public ObscuredDouble TotalKey { get => GD(); set => SD(value); }
    /// <summary>
    /// MaterialCombineManager and Notice change this through SetDia, which also refreshes the gem
    /// label; a direct write does not.
    /// </summary>
    public ObscuredInt Dia { get => GI(); set => SI(value); }
    // Setting honor also prints the HUD's honor label when the main screen is up.
    public ObscuredInt Honor { get => GI(); set { SI(value); if (IdleGameManager.Instance != null) IdleGameManager.Instance.Print_Honor(); } }
    public ObscuredInt MagicPowder { get => GI(); set => SI(value); }

    /// <summary>
    /// The current stage, kept apart from BestStage, which is the value that opens heroes.
    /// </summary>
    public ObscuredInt Stage { get => GI(); set => SI(value); }
    /// <summary>
    /// Hero opens a locked hero once this reaches that hero's stage: 0, 5, 15, 30 or 50 for K, S,
    /// A, W and D.
    /// </summary>
    public ObscuredInt BestStage { get => GI(); set => SI(value); }
    public ObscuredInt InitStage { get => GI(); set => SI(value); }
    public ObscuredInt Rebirth { get => GI(); set => SI(value); }
    public ObscuredInt EnemyNumber { get => GI(); set => SI(value); }
    /// <summary>
    /// Stored under an m_ key that differs from the property name, as are the other properties that
    /// pass a key.
    /// </summary>
    public ObscuredInt KillNormalMonster { get => GI("m_KillNormalMonster"); set => SI(value, "m_KillNormalMonster"); }
    public ObscuredInt KillBossMonster { get => GI("m_KillBossMonster"); set => SI(value, "m_KillBossMonster"); }
    public ObscuredInt TotalAllDie { get => GI("m_TotalAllDie"); set => SI(value, "m_TotalAllDie"); }
    public ObscuredInt TotalBangchi { get => GI("m_TotalBangchi"); set => SI(value, "m_TotalBangchi"); }
    public ObscuredFloat PlayTime { get => GF(); set => SF(value); }
    public ObscuredFloat TotalWaitTime { get => GF("m_TotalWaitTime"); set => SF(value, "m_TotalWaitTime"); }
    public ObscuredFloat PTsvae { get => GF(); set => SF(value); }
    public ObscuredFloat BTsave { get => GF(); set => SF(value); }
    public ObscuredInt JackpotMon { get => GI(); set => SI(value); }
    /// <summary>
    /// The key "m_WaitTimeReset" shares no spelling with the property, so searching for the
    /// property name will not find its stored data.
    /// </summary>
    public ObscuredInt WAITTIME_RESET { get => GI("m_WaitTimeReset"); set => SI(value, "m_WaitTimeReset"); }
    public ObscuredInt WeekMissionTime { get => GI("m_WeekMissionTime"); set => SI(value, "m_WeekMissionTime"); }

    /// <summary>
    /// Hero levels, which Hero.Lv reads and writes by job index; 0 means the hero is still locked.
    /// At KPower 10, the knight's price is floor(10 * 1.08^9) = 19 gold before relic 24.
    /// </summary>
    public ObscuredInt KPower { get => GI(); set => SI(value); }
    public ObscuredInt SPower { get => GI(); set => SI(value); }
    public ObscuredInt APower { get => GI(); set => SI(value); }
    public ObscuredInt WPower { get => GI(); set => SI(value); }
    public ObscuredInt DPower { get => GI(); set => SI(value); }
    /// <summary>
    /// Hero.Stat returns these as k 1, which scales damage by 1 + 0.5 per level, so level 2 doubles
    /// it.
    /// </summary>
    public ObscuredInt KSwordLV { get => GI(); set => SI(value); }
    public ObscuredInt SSwordLV { get => GI(); set => SI(value); }
    public ObscuredInt ASwordLV { get => GI(); set => SI(value); }
    public ObscuredInt WSwordLV { get => GI(); set => SI(value); }
    public ObscuredInt DSwordLV { get => GI(); set => SI(value); }
    /// <summary>
    /// Hero.Stat returns these as k 2: each level adds 20 % to damage and to the health of 3000 per
    /// hero level, so level 5 doubles both.
    /// </summary>
    public ObscuredInt KWeaponLV { get => GI(); set => SI(value); }
    public ObscuredInt SWeaponLV { get => GI(); set => SI(value); }
    public ObscuredInt AWeaponLV { get => GI(); set => SI(value); }
    public ObscuredInt WWeaponLV { get => GI(); set => SI(value); }
    public ObscuredInt DWeaponLV { get => GI(); set => SI(value); }
    public ObscuredInt KPet { get => GI(); set => SI(value); }
    public ObscuredInt SPet { get => GI(); set => SI(value); }
    public ObscuredInt APet { get => GI(); set => SI(value); }
    public ObscuredInt WPet { get => GI(); set => SI(value); }
    public ObscuredInt DPet { get => GI(); set => SI(value); }
    public ObscuredFloat KPetSkillTime { get => GF(); set => SF(value); }
    public ObscuredFloat SPetSkillTime { get => GF(); set => SF(value); }
    public ObscuredFloat APetSkillTime { get => GF(); set => SF(value); }
    public ObscuredFloat WPetSkillTime { get => GF(); set => SF(value); }
    public ObscuredFloat DPetSkillTime { get => GF(); set => SF(value); }
    /// <summary>
    /// Hero.Revival clears the flag for its job and resets the damage that hero has taken.
    /// </summary>
    public ObscuredBool KDieflag { get => GB(); set => SB(value); }
    public ObscuredBool SDieflag { get => GB(); set => SB(value); }
    public ObscuredBool ADieflag { get => GB(); set => SB(value); }
    public ObscuredBool WDieflag { get => GB(); set => SB(value); }
    public ObscuredBool DDieflag { get => GB(); set => SB(value); }
    public ObscuredBool AutoFlagK { get => GB(); set => SB(value); }
    public ObscuredBool AutoFlagS { get => GB(); set => SB(value); }
    public ObscuredBool AutoFlagA { get => GB(); set => SB(value); }
    public ObscuredBool AutoFlagW { get => GB(); set => SB(value); }
    public ObscuredBool AutoFlagD { get => GB(); set => SB(value); }
    public ObscuredBool CounterFlagK { get => GB(); set => SB(value); }
    public ObscuredBool CounterFlagS { get => GB(); set => SB(value); }
    public ObscuredBool CounterFlagA { get => GB(); set => SB(value); }
    public ObscuredBool CounterFlagW { get => GB(); set => SB(value); }
    public ObscuredBool CounterFlagD { get => GB(); set => SB(value); }
    public ObscuredInt TeamSkill1 { get => GI(); set => SI(value); }
    public ObscuredInt TeamSkill2 { get => GI(); set => SI(value); }
    public ObscuredInt TeamSkill3 { get => GI(); set => SI(value); }
    public ObscuredFloat TStime1 { get => GF(); set => SF(value); }
    public ObscuredFloat TStime2 { get => GF(); set => SF(value); }
    public ObscuredFloat TStime3 { get => GF(); set => SF(value); }

    // Costume bit masks: armor costumes (CostumeX) and sword costumes (CSwordX) per class.
    public ObscuredInt CostumeK { get => GI(); set => SI(value); }
    public ObscuredInt CostumeS { get => GI(); set => SI(value); }
    public ObscuredInt CostumeA { get => GI(); set => SI(value); }
    public ObscuredInt CostumeW { get => GI(); set => SI(value); }
    public ObscuredInt CostumeD { get => GI(); set => SI(value); }
    public ObscuredInt CSwordK { get => GI(); set => SI(value); }
    public ObscuredInt CSwordS { get => GI(); set => SI(value); }
    public ObscuredInt CSwordA { get => GI(); set => SI(value); }
    public ObscuredInt CSwordW { get => GI(); set => SI(value); }
    public ObscuredInt CSwordD { get => GI(); set => SI(value); }

    /// <summary>
    /// Sets every hero's relic rate: 0.1 per level times 1 + HomeTeam's accessory power. At level 3
    /// with a power of 0.5, the damage factor from relics is 1.45.
    /// </summary>
    public ObscuredInt Relic1 { get => GI(); set => SI(value); }
    public ObscuredInt Relic2 { get => GI(); set => SI(value); }
    public ObscuredInt Relic3 { get => GI(); set => SI(value); }
    public ObscuredInt Relic4 { get => GI(); set => SI(value); }
    public ObscuredInt Relic5 { get => GI(); set => SI(value); }
    public ObscuredInt Relic6 { get => GI(); set => SI(value); }
    public ObscuredInt Relic7 { get => GI(); set => SI(value); }
    public ObscuredInt Relic8 { get => GI(); set => SI(value); }
    public ObscuredInt Relic9 { get => GI(); set => SI(value); }
    public ObscuredInt Relic10 { get => GI(); set => SI(value); }
    public ObscuredInt Relic11 { get => GI(); set => SI(value); }
    public ObscuredInt Relic12 { get => GI(); set => SI(value); }
    public ObscuredInt Relic13 { get => GI(); set => SI(value); }
    public ObscuredInt Relic14 { get => GI(); set => SI(value); }
    public ObscuredInt Relic15 { get => GI(); set => SI(value); }
    public ObscuredInt Relic16 { get => GI(); set => SI(value); }
    public ObscuredInt Relic17 { get => GI(); set => SI(value); }
    public ObscuredInt Relic18 { get => GI(); set => SI(value); }
    public ObscuredInt Relic19 { get => GI(); set => SI(value); }
    public ObscuredInt Relic20 { get => GI(); set => SI(value); }
    public ObscuredInt Relic21 { get => GI(); set => SI(value); }
    public ObscuredInt Relic22 { get => GI(); set => SI(value); }
    public ObscuredInt Relic23 { get => GI(); set => SI(value); }
    /// <summary>
    /// Cuts hero prices by 1 % a level, up to 50 %; a price of 200 gold with level 10 becomes
    /// floor(200 * 0.9) = 180.
    /// </summary>
    public ObscuredInt Relic24 { get => GI(); set => SI(value); }
    public ObscuredInt Relic25 { get => GI(); set => SI(value); }
    public ObscuredInt Relic26 { get => GI(); set => SI(value); }
    /// <summary>
    /// Saved only for the numbers 3, 7 and 9 to 26.
    /// </summary>
    public ObscuredInt RelicSequence_3 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_7 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_9 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_10 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_11 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_12 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_13 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_14 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_15 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_16 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_17 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_18 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_19 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_20 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_21 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_22 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_23 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_24 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_25 { get => GI(); set => SI(value); }
    public ObscuredInt RelicSequence_26 { get => GI(); set => SI(value); }
    public ObscuredBool RelicSetFlag { get => GB(); set => SB(value); }
    /// <summary>
    /// One saved string, separate from the LoadRelicArry field.
    /// </summary>
    public ObscuredString RelicArry { get => GS(); set => SS(value); }

    public ObscuredInt AttendDate { get => GI(); set => SI(value); }
    public ObscuredInt AttendLV { get => GI("m_AttendLV"); set => SI(value, "m_AttendLV"); }
    public ObscuredInt BokgiCnt { get => GI(); set => SI(value); }
    public ObscuredString SavedDate { get => GS(); set => SS(value); }
    public ObscuredInt AttendValue { get => GI("m_AttendValue"); set => SI(value, "m_AttendValue"); }
    public ObscuredInt AcquireValue { get => GI("m_AcquireValue"); set => SI(value, "m_AcquireValue"); }
    public ObscuredInt Get { get => GI("m_Get"); set => SI(value, "m_Get"); }

    public ObscuredInt ShopRaward { get => GI(); set => SI(value); }
    public ObscuredInt ShopRaward2 { get => GI(); set => SI(value); }
    public ObscuredInt ShopReward3 { get => GI(); set => SI(value); }
    public ObscuredInt SavedTime { get => GI(); set => SI(value); }
    public ObscuredInt ReBuy1 { get => GI(); set => SI(value); }
    public ObscuredInt ReBuy2 { get => GI(); set => SI(value); }
    public ObscuredInt GetStage60 { get => GI(); set => SI(value); }
    public ObscuredInt GetStage200 { get => GI(); set => SI(value); }
    public ObscuredInt LockFlag400 { get => GI(); set => SI(value); }
    public ObscuredInt Bitflag_growup { get => GI("m_GrowupBitFlag"); set => SI(value, "m_GrowupBitFlag"); }
    /// <summary>
    /// GrowUpPack23 treats 1024 as a pack fully claimed, so with GrowUpPack at 1024 and GrowUpPack2
    /// at 3, pack 2 is offered.
    /// </summary>
    public ObscuredInt GrowUpPack { get => GI(); set => SI(value); }
    /// <summary>
    /// Packs 2..4 are stored under keys that start with an underscore, while pack 1 uses its own
    /// name.
    /// </summary>
    public ObscuredInt GrowUpPack2 { get => GI("_GrowUpPack2"); set => SI(value, "_GrowUpPack2"); }
    public ObscuredInt GrowUpPack3 { get => GI("_GrowUpPack3"); set => SI(value, "_GrowUpPack3"); }
    public ObscuredInt GrowUpPack4 { get => GI("_GrowUpPack4"); set => SI(value, "_GrowUpPack4"); }
    public ObscuredInt VipState { get => GI(); set => SI(value); }
    public ObscuredInt VipTime1 { get => GI(); set => SI(value); }
    public ObscuredInt SpecialState { get => GI(); set => SI(value); }
    public ObscuredInt RouletteFree { get => GI("m_RouletteFree"); set => SI(value, "m_RouletteFree"); }
    public ObscuredInt Item3 { get => GI(); set => SI(value); }
    public ObscuredInt Item4 { get => GI(); set => SI(value); }
    public ObscuredInt Item5 { get => GI(); set => SI(value); }
    public ObscuredInt Item7 { get => GI(); set => SI(value); }
    public ObscuredInt Item10 { get => GI(); set => SI(value); }
    public ObscuredInt Item11 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt1 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt2 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt3 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt4 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt5 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt6 { get => GI(); set => SI(value); }
    public ObscuredInt ItemCnt7 { get => GI(); set => SI(value); }
    public ObscuredFloat Bufftime2 { get => GF(); set => SF(value); }
    public ObscuredFloat Bufftime3 { get => GF(); set => SF(value); }
    public ObscuredFloat Bufftime4 { get => GF(); set => SF(value); }

    // Each adds the amount given; a negative amount spends. SetDia also prints the HUD's gem label when the main screen is up.
    public void SetDia(ObscuredInt amount) { Dia += amount; if (IdleGameManager.Instance != null) IdleGameManager.Instance.Label_Dia_Print(); }
    /// <summary>
    /// Unlike SetDia, this prints no label; Hero.UpgradPowerAuto prints the gold label itself after
    /// it spends.
    /// </summary>
    public void SetGold(ObscuredDouble amount) { Gold += amount; }
    public void SetKey(ObscuredDouble amount) { Key += amount; }

    /// <summary>
    /// Until this loads them, the arrays hold zeros and falses.
    /// </summary>
    void Awake() { KeepArrays(false); }

    /// <summary>
    /// Saves only when going into the background; on resume the arrays in memory are still current,
    /// so nothing is reloaded.
    /// </summary>
    void OnApplicationPause(bool pause) { if (pause) KeepArrays(true); }

    public override void OnApplicationQuit()
    {
        // The arrays are written before the base class's quit handling runs.
        KeepArrays(true);
        base.OnApplicationQuit();
    }

    // save true writes the arrays under their keys; false reads them back.
    void KeepArrays(bool save)
    {
        // Starts at 1, so slot 0 is never stored and the keys run from Ingredient_1 to
        // Ingredient_38, the same keys MaterialCombineManager writes.
        for (int i = 1; i < m_Material.Length; i++) Keep(save, ref m_Material[i], "Ingredient_" + i);
        // Index 0 maps to Catalyst_1, so the keys run from Catalyst_1 to Catalyst_4.
        for (int i = 0; i < m_Catal.Length; i++) Keep(save, ref m_Catal[i], "Catalyst_" + (i + 1));
        // One loop covers the four per-hero arrays, with index i going to the keys that end in i,
        // from 0 to 4.
        for (int i = 0; i < NowArmorIdx.Length; i++)
        {
            Keep(save, ref NowArmorIdx[i], "NowArmorIdx" + i);
            Keep(save, ref NowArmorFlag[i], "NowArmorFlag" + i);
            Keep(save, ref NowSwordIdx[i], "NowSwordIdx" + i);
            Keep(save, ref NowSwordFlag[i], "NowSwordFlag" + i);
        }
        // Flushes to storage only after writing; loading needs no flush.
        if (save) ObscuredPrefs.Save();
    }

    /// <summary>
    /// Loading replaces the array element through ref, and saving writes its value under the key.
    /// </summary>
    static void Keep(bool save, ref ObscuredInt v, string key) { if (save) ObscuredPrefs.SetInt(key, v); else v = ObscuredPrefs.GetInt(key); }
    /// <summary>
    /// This bool overload serves NowArmorFlag and NowSwordFlag.
    /// </summary>
    static void Keep(bool save, ref ObscuredBool v, string key) { if (save) ObscuredPrefs.SetBool(key, v); else v = ObscuredPrefs.GetBool(key); }
}

/// <summary>Saved values of PlayerData and DataManager: ObscuredPrefs under the calling property's name, or under the key given.</summary>
public static class Saved
{
    /// <summary>
    /// The compiler fills an omitted key with the calling member's name; inside a property accessor
    /// that is the property name, such as "Gold".
    /// </summary>
    public static ObscuredInt GI([CallerMemberName] string key = null) { return ObscuredPrefs.GetInt(key); }
    /// <summary>
    /// The value comes first so the key can stay optional; a call from a plain method would store
    /// under that method's name.
    /// </summary>
    public static void SI(ObscuredInt v, [CallerMemberName] string key = null) { ObscuredPrefs.SetInt(key, v); }
    /// <summary>
    /// Floats and doubles go through separate ObscuredPrefs calls; Gold uses the double pair, so
    /// large totals keep more precision than a float would.
    /// </summary>
    public static ObscuredFloat GF([CallerMemberName] string key = null) { return ObscuredPrefs.GetFloat(key); }
    public static void SF(ObscuredFloat v, [CallerMemberName] string key = null) { ObscuredPrefs.SetFloat(key, v); }
    public static ObscuredDouble GD([CallerMemberName] string key = null) { return ObscuredPrefs.GetDouble(key); }
    public static void SD(ObscuredDouble v, [CallerMemberName] string key = null) { ObscuredPrefs.SetDouble(key, v); }
    /// <summary>
    /// Bools back flags such as KDieflag and RelicSetFlag.
    /// </summary>
    public static ObscuredBool GB([CallerMemberName] string key = null) { return ObscuredPrefs.GetBool(key); }
    public static void SB(ObscuredBool v, [CallerMemberName] string key = null) { ObscuredPrefs.SetBool(key, v); }
    /// <summary>
    /// Strings are kept as ObscuredString on both read and write, as for id and RelicArry.
    /// </summary>
    public static ObscuredString GS([CallerMemberName] string key = null) { return ObscuredPrefs.GetString(key); }
    public static void SS(ObscuredString v, [CallerMemberName] string key = null) { ObscuredPrefs.SetString(key, v); }
}
