// The game's tables (Resources/Data/*.csv, loaded once) and the player's lists built from them,
// kept in the ObscuredPrefs keys DBManager reads and writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// The player's missions of every period. Quest is a struct, so an entry is changed by copying
    /// it out, editing the copy and writing it back at the same index, as UpdateMission,
    /// GetCompletedQuest and CompleteMission do; SaveQuests then writes the whole list.
    /// </summary>
    public static List<Quest> m_UserQuestList = new List<Quest>();

    /// <summary>
    /// Class order K, S, A, W, D. The position is a hero slot in SetCurrentCharacters and
    /// ResetCurrentCharacters, the position of a class's sprite in a costume PATH, and id % 5 in
    /// GetWeaponArmorType, so the three must keep the same order.
    /// </summary>
    static readonly string[] Jobs = { "K", "S", "A", "W", "D" };
    /// <summary>
    /// ResetCurrentCharacters loads one sprite named "&lt;armor&gt;_&lt;part&gt;" for each of these
    /// nine parts.
    /// </summary>
    static readonly string[] BodyParts = { "head", "face1", "face2", "neck", "body", "arm1", "arm2", "leg1", "leg2" };
    const int AncientRelicCnt = 10, LegendRelicCnt = 10, MileagePerMission = 100;

    /// <summary>
    /// Guards Load. Every table reader calls Load, so the CSVs are parsed on the first such call
    /// and the lists below are then shared by all callers.
    /// </summary>
    static bool s_Loaded;
    static List<Quest> s_Quests = new List<Quest>();
    static List<Mileage> s_Mileage = new List<Mileage>();
    static List<Accessary> s_Accessories = new List<Accessary>();
    static List<Costume> s_CostumeArmor = new List<Costume>(), s_CostumeSword = new List<Costume>();
    static List<Materials> s_Materials = new List<Materials>(), s_Combine = new List<Materials>();
    static List<Roulette> s_Roulette = new List<Roulette>();
    static Dictionary<int, Growth> s_Growth = new Dictionary<int, Growth>();
    static List<string[]> s_Tournament = new List<string[]>();
    /// <summary>
    /// Keys are the costume kind plus its NO, for example "S12". Load fills it and ShopList tests
    /// it, so both must build the key the same way.
    /// </summary>
    static HashSet<string> s_NotInShop = new HashSet<string>();
    static List<Dictionary<string, string>> s_Packages = new List<Dictionary<string, string>>();
    static List<string> s_PetShop = new List<string>(), s_PetPaths = new List<string>(), s_RelicPaths = new List<string>();
    /// <summary>
    /// Each entry holds "set_no", "acc_no" and "lv". Lookups return the stored dictionary itself,
    /// so SetLvUp changes the owned entry in place.
    /// </summary>
    static List<Dictionary<string, int>> s_UserAcc = new List<Dictionary<string, int>>();
    static List<Character> s_Characters = new List<Character>();

    #region tables
    /// <summary>Rows of Resources/Data/NAME.csv without its header; fields split on commas outside double quotes.</summary>
    internal static List<string[]> Table(string name)
    {
        var rows = new List<string[]>();
        // For name "quest" this loads Resources/Data/quest. A missing asset is logged and yields
        // an empty list, so the loops in Load then add nothing for that table.
        var asset = Resources.Load("Data/" + name, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Missing table Data/" + name);
            return rows;
        }
        string[] lines = asset.text.Split('\n');
        // Starting at 1 skips the header row. Blank lines, such as the one after a final newline,
        // are dropped below.
        for (int i = 1; i < lines.Length; i++)
        {
            // Strips the carriage return left by CRLF line ends, so the last field does not end in
            // '\r'.
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0) continue;
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                // A quote only toggles the mode and is not copied. For example, `1,"a,b",c` splits
                // into "1", "a,b" and "c".
                if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { fields.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            // The last field has no comma after it, so it is added here. A line ending in a comma
            // gets an empty last field.
            fields.Add(sb.ToString());
            rows.Add(fields.ToArray());
        }
        return rows;
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "1.5" reads the same on any device locale. Text that
    /// is not a number throws FormatException.
    /// </summary>
    internal static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
    internal static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Load()
    {
        if (s_Loaded) return;
        // The flag is raised before any table is read, so a later call returns at once even while
        // this call is still filling the lists.
        s_Loaded = true;

        // Quest columns are type, number, base goal, reward type and reward count. STEP starts at
        // 1 so that an infinite mission's GOAL equals BASE.
        foreach (var r in Table("quest"))
            s_Quests.Add(new Quest { TYPE = r[0], NO = Int(r[1]), BASE = Int(r[2]), R_TYPE = r[3], R_CNT = Int(r[4]), STEP = 1 });
        // Only columns 1 to 3 are read; column 0 is not used.
        foreach (var r in Table("mileage"))
            s_Mileage.Add(new Mileage { HONOR = Int(r[1]), DIA = Int(r[2]), POWDER = Int(r[3]) });

        var names = new Dictionary<string, string>();
        // The key is a kind letter plus a number, for example "S3" for set 3. The accessory rows
        // below look up "S"+set, "P"+accessory and "A"+ability, and a key that is missing throws
        // KeyNotFoundException.
        foreach (var r in Table("accname")) names[r[0] + r[1]] = r[2];
        foreach (var r in Table("accessory"))
            s_Accessories.Add(new Accessary { SET_NO = Int(r[0]), ACC_NO = Int(r[1]), AB = Int(r[2]), VALUES = Float(r[3]), PRICE = Int(r[4]),
                NAME = names["S" + r[0]], PARTS = names["P" + r[1]], ABILITY = names["A" + r[2]] });

        foreach (var r in Table("costume"))
        {
            // The special-attendance costume NO 24 is bit 1 << 25, so a costume's bit is 1 << (NO + 1); the VIP weapon pack's bit 1 is NO -1.
            var c = new Costume { NO = Int(r[1]), NAME = r[2], ABILITY = r[3], STAND = r[4], PATH = r[5], PRICE = r[6], BIT_NO = 1 << (Int(r[1]) + 1) };
            (r[0] == "S" ? s_CostumeSword : s_CostumeArmor).Add(c);
            // A costume whose column 7 is anything but "1" stays in the closet lists but is left
            // out of ShopList.
            if (r[7] != "1") s_NotInShop.Add(r[0] + r[1]);
        }

        foreach (var r in Table("material"))
        {
            var m = new Materials { NAME = r[0], IMAGE = r[1] };
            // Columns 2 to 4 are three comment lines. Column 5 holds '/'-separated conditions, so
            // "a/b" gives two conditions.
            m.COMMENT.AddRange(new[] { r[2], r[3], r[4] });
            m.CONDITION.AddRange(r[5].Split('/'));
            s_Materials.Add(m);
        }
        foreach (var r in Table("combine")) s_Combine.Add(new Materials { NAME = r[0], IMAGE = r[1] });
        foreach (var r in Table("roulette")) s_Roulette.Add(new Roulette { NO = Int(r[0]), NAME = r[1], PATH = r[2], TIME = Int(r[3]) });
        // Keyed by stage. A later row with the same stage replaces an earlier one.
        foreach (var r in Table("growth")) s_Growth[Int(r[0])] = new Growth { DIA = Int(r[1]), HONOR = Int(r[2]), POWDER = Int(r[3]), BUFF = Int(r[4]) };
        // Rows are kept raw. RewardList filters them by column 0 ("P" or "T") and reads rank, dia
        // and honor from columns 1 to 3.
        s_Tournament = Table("tournament");
        foreach (var r in Table("package"))
            s_Packages.Add(new Dictionary<string, string> { { "reward", r[0] }, { "name", r[1] }, { "price", r[2] }, { "reward_cnt", r[3] }, { "path", r[4] } });
        // Only column 1, the pet icon path, is kept. Its count sets how many levels SetPetShopData
        // stores.
        foreach (var r in Table("petshop")) s_PetShop.Add(r[1]);
    }

    public static void GetData(Action callback)
    {
        // The callback runs synchronously after the tables are parsed.
        Load();
        if (callback != null) callback();
    }

    /// <summary>Sets the localization language: the given one, else the one saved by the language screen, else the system's.</summary>
    public static void SetLanguage(string language = null)
    {
        if (string.IsNullOrEmpty(language))
            language = ((SystemLanguage)ObscuredPrefs.GetInt("language_idx", (int)Application.systemLanguage)).ToString();
        Localization.language = language;
    }
    #endregion

    #region missions
    public static Quest GetQuestUnique(string type, int no)
    {
        Load();
        foreach (var q in s_Quests)
            if (q.TYPE == type && q.NO == no) return q;
        return new Quest();
    }

    public static List<Quest> GetQuestByType(string type)
    {
        Load();
        // The list is new, and its elements are struct copies, so editing them does not change the
        // table.
        return s_Quests.FindAll(q => q.TYPE == type);
    }

    public static List<Quest> GetUserQuestByType(string type)
    {
        // Recomputes progress for "I" before filtering, so the returned copies carry the current
        // best-stage count.
        if (type == "I") GetCompletedQuest(type); // infinite mission 1 follows the best stage: refresh its count and ready mark
        return m_UserQuestList.FindAll(q => q.TYPE == type);
    }

    public static List<Mileage> GetMileageList()
    {
        Load();
        // This is the shared table list; callers that change it change it for everyone.
        return s_Mileage;
    }

    /// <summary>Reads "MissionData" ("TYPE_NO_CNT_READY_OPEN_STEP",...) into m_UserQuestList; with none saved, starts daily,
    /// weekly and infinite sets as a fresh period draws them and every special and mileage mission.</summary>
    public static void SetUserQuest(Action<List<Quest>> callback = null)
    {
        Load();
        m_UserQuestList.Clear();
        string data = ObscuredPrefs.GetString("MissionData");
        // No saved string means a new account, which gets a full set of missions that is saved at
        // once.
        if (string.IsNullOrEmpty(data))
        {
            foreach (var type in new[] { "D", "W", "I" })
                foreach (var q in PickMissions(type)) AddNewQuest(q);
            foreach (var type in new[] { "S", "M" })
                foreach (var q in GetQuestByType(type)) AddNewQuest(q);
            SaveQuests();
        }
        else
        {
            // For example, "D_3_2_1_0_1" is daily mission 3 with count 2, ready, reward not taken,
            // step 1.
            foreach (string entry in data.Split(','))
            {
                string[] v = entry.Split('_');
                // Entries with fewer than six fields are skipped; an empty pref never reaches this
                // loop.
                if (v.Length < 6) continue;
                var q = GetQuestUnique(v[0], Int(v[1]));
                // Saved missions that no longer exist in the quest table are dropped. They drop
                // out of the pref at the next SaveQuests.
                if (q.TYPE == null) continue;
                q.CNT = Int(v[2]);
                q.READY = Int(v[3]);
                q.OPEN = Int(v[4]);
                q.STEP = Int(v[5]);
                m_UserQuestList.Add(q);
            }
        }
        if (callback != null) callback(m_UserQuestList);
    }

    static void AddNewQuest(Quest q)
    {
        // Skips the default Quest returned for a miss, then starts the copy at zero counts and
        // step 1.
        if (q.TYPE == null) return;
        q.CNT = 0;
        q.READY = 0;
        q.OPEN = 0;
        q.STEP = 1;
        m_UserQuestList.Add(q);
    }

    static void SaveQuests()
    {
        var sb = new StringBuilder();
        foreach (var q in m_UserQuestList)
        {
            if (sb.Length > 0) sb.Append(',');
            // Writes the format that SetUserQuest reads back: six '_'-separated fields per
            // mission, with missions separated by ','.
            sb.Append(q.TYPE).Append('_').Append(q.NO).Append('_').Append(q.CNT).Append('_').Append(q.READY).Append('_').Append(q.OPEN).Append('_').Append(q.STEP);
        }
        ObscuredPrefs.SetString("MissionData", sb.ToString());
    }

    /// <summary>A fresh set of one period: missions 1..3 and three drawn from the rest, all counters at zero.
    /// A weekly set also moves the weekly reset to next Monday.</summary>
    public static void CreateMission(string type)
    {
        Load();
        // Only the given period is replaced; missions of the other types keep their progress.
        m_UserQuestList.RemoveAll(q => q.TYPE == type);
        foreach (var q in PickMissions(type)) AddNewQuest(q);
        // A weekly set also moves the weekly reset time to DataManager's next-Monday time.
        if (type == "W") PlayerData.Instance.WeekMissionTime = DataManager.Instance.m_NextMondayTime;
        SaveQuests();
    }

    public static List<Quest> PickMissions(string type)
    {
        // The pool keeps table order, so the fixed three are the first three rows of that type,
        // not necessarily NO 1 to 3.
        var pool = GetQuestByType(type);
        var picked = pool.GetRange(0, Math.Min(3, pool.Count));
        var rest = pool.GetRange(picked.Count, pool.Count - picked.Count);
        // Draws without repeats until six are picked or the pool runs out. A pool of five returns
        // all five.
        while (picked.Count < 6 && rest.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, rest.Count);
            picked.Add(rest[i]);
            rest.RemoveAt(i);
        }
        // Sorting by NO makes the list's order independent of the random draw.
        picked.Sort((a, b) => a.NO.CompareTo(b.NO));
        return picked;
    }

    public static void UpdateMission(int no, string type, Action callback)
    {
        // Both two-argument overloads count one step.
        UpdateMission(no, type, 1, callback);
    }

    public static void UpdateMission(MissionDataManager.MissionTarget target, string type, Action callback)
    {
        UpdateMission((int)target, type, 1, callback);
    }

    /// <summary>Counts cnt towards the player's mission NO of the period, if he has it and has not taken its reward.</summary>
    public static void UpdateMission(int no, string type, int cnt, Action callback)
    {
        int i = m_UserQuestList.FindIndex(q => q.TYPE == type && q.NO == no);
        // A mission the player does not hold, or whose reward is taken, is ignored, but the
        // callback still runs.
        if (i >= 0 && m_UserQuestList[i].OPEN == 0)
        {
            var q = m_UserQuestList[i];
            // Non-infinite counts stop at the goal: CNT 4 plus 3 with GOAL 5 gives 5 and READY 1.
            // Infinite counts keep growing, so progress carries over to the next step.
            q.CNT = type == "I" ? q.CNT + cnt : Math.Min(q.CNT + cnt, q.GOAL);
            if (q.CNT >= q.GOAL) q.READY = 1;
            m_UserQuestList[i] = q;
            SaveQuests();
        }
        if (callback != null) callback();
    }

    /// <summary>
    /// The best stage is cast to int, so any fraction is dropped.
    /// </summary>
    static int Progress(Quest q)
    {
        // Infinite mission 1 follows the best stage.
        return q.TYPE == "I" && q.NO == 1 ? (int)DataManager.Instance.BestStageForMissions : q.CNT;
    }

    /// <summary>Marks the period's missions whose goal is reached as ready and returns those whose reward is waiting.</summary>
    public static List<Quest> GetCompletedQuest(string type)
    {
        var done = new List<Quest>();
        for (int i = 0; i < m_UserQuestList.Count; i++)
        {
            var q = m_UserQuestList[i];
            // Missions of other types and missions whose reward is taken are left unchanged.
            if (q.TYPE != type || q.OPEN > 0) continue;
            q.CNT = Progress(q);
            if (q.CNT >= q.GOAL) q.READY = 1;
            m_UserQuestList[i] = q;
            // A mission stays ready once marked, even if its count is lower on a later call.
            if (q.READY > 0) done.Add(q);
        }
        // Saves on every call, including calls that changed nothing.
        SaveQuests();
        return done;
    }

    /// <summary>Takes a ready mission's reward mark: an infinite mission goes to its next step, others are closed. Each adds mileage.</summary>
    public static void CompleteMission(int no, string type)
    {
        int i = m_UserQuestList.FindIndex(q => q.TYPE == type && q.NO == no);
        // Does nothing unless the mission is held, ready and its reward not yet taken, so a
        // repeated call cannot add mileage twice.
        if (i < 0 || m_UserQuestList[i].READY < 1 || m_UserQuestList[i].OPEN > 0) return;
        var quest = m_UserQuestList[i];
        if (type == "I")
        {
            quest.STEP++;
            // The count is not reset. With BASE 10 and CNT 25, step 2 (goal 20) is ready again at
            // once, while step 3 (goal 30) is not.
            quest.READY = Progress(quest) >= quest.GOAL ? 1 : 0;
        }
        else
            quest.OPEN = 1;
        m_UserQuestList[i] = quest;
        // Each accepted completion adds 100 mileage, whatever the mission's own reward.
        DataManager.Instance.Mileage += MileagePerMission;
        SaveQuests();
    }
    #endregion

    #region accessories
    public static Accessary GetAccessaryByAccNo(int setNo, int accNo)
    {
        Load();
        foreach (var a in s_Accessories)
            if (a.SET_NO == setNo && a.ACC_NO == accNo) return a;
        return new Accessary();
    }

    public static List<Accessary> GetAllAccessoryList()
    {
        Load();
        return s_Accessories;
    }

    /// <summary>Reads "AccData" ("SET_ACC_LV",...) into the owned list.</summary>
    public static void SetUserAccessoryData()
    {
        s_UserAcc.Clear();
        // An empty pref splits into one empty entry, which fails the length check, so nothing is
        // owned.
        foreach (string entry in ObscuredPrefs.GetString("AccData").Split(','))
        {
            string[] v = entry.Split('_');
            if (v.Length == 3)
                s_UserAcc.Add(new Dictionary<string, int> { { "set_no", Int(v[0]) }, { "acc_no", Int(v[1]) }, { "lv", Int(v[2]) } });
        }
    }

    static void SaveUserAccessory()
    {
        var sb = new StringBuilder();
        foreach (var d in s_UserAcc)
        {
            if (sb.Length > 0) sb.Append(',');
            // Writes "SET_ACC_LV" entries joined by ',', the form SetUserAccessoryData reads.
            sb.Append(d["set_no"]).Append('_').Append(d["acc_no"]).Append('_').Append(d["lv"]);
        }
        ObscuredPrefs.SetString("AccData", sb.ToString());
    }

    static Dictionary<string, int> FindUserAccessory(int setNo, int accNo)
    {
        // Returns the stored dictionary, or null when the player does not own it.
        return s_UserAcc.Find(d => d["set_no"] == setNo && d["acc_no"] == accNo);
    }

    public static List<Dictionary<string, int>> GetUserAccessoryData() { return s_UserAcc; }

    public static List<Dictionary<string, int>> GetUserAccessoryDataByType(int accNo)
    {
        return s_UserAcc.FindAll(d => d["acc_no"] == accNo);
    }

    public static int GetUserAccessoryLevel(int setNo, int accNo)
    {
        var d = FindUserAccessory(setNo, accNo);
        // An accessory the player does not own reports level 0.
        return d == null ? 0 : d["lv"];
    }

    /// <summary>The owned accessory numbers of a set.</summary>
    public static List<int> GetAccessorySet(int setNo)
    {
        var list = new List<int>();
        foreach (var d in s_UserAcc)
            if (d["set_no"] == setNo) list.Add(d["acc_no"]);
        return list;
    }

    /// <summary>True when the player already owns this accessory.</summary>
    public static bool GetRandAccessory(int setNo, int accNo) { return FindUserAccessory(setNo, accNo) != null; }

    public static void AddUserAccessory(Dictionary<string, int> acc, bool save)
    {
        // A duplicate set/accessory pair is ignored. The input is copied, so the caller's
        // dictionary stays separate from the owned list.
        if (FindUserAccessory(acc["set_no"], acc["acc_no"]) == null)
            s_UserAcc.Add(new Dictionary<string, int>(acc));
        // Passing save false lets a caller add several accessories and write the pref once.
        if (save) SaveUserAccessory();
    }

    /// <summary>Raises an owned accessory one level (at most 5), saves and returns the new level.</summary>
    public static int SetLvUp(int setNo, int accNo)
    {
        var d = FindUserAccessory(setNo, accNo);
        if (d == null) return 0;
        // Level 4 becomes 5 and level 5 stays 5. The value is saved even when it did not change.
        d["lv"] = Math.Min(d["lv"] + 1, 5);
        SaveUserAccessory();
        return d["lv"];
    }

    /// <summary>Drops the owned accessories from the shop's "set-acc" candidates.</summary>
    public static void RemoveHaveAccessory()
    {
        DataManager.Instance.m_HavingAccessoryList.RemoveAll(s =>
        {
            // Each candidate is "set-acc", for example "3-2". It is removed when GetRandAccessory
            // finds that pair owned.
            string[] v = s.Split('-');
            return GetRandAccessory(Int(v[0]), Int(v[1]));
        });
    }

    public static List<string> ShuffleList(List<string> list)
    {
        // Shuffles a copy, so the input list keeps its order.
        var result = new List<string>(list);
        for (int i = result.Count - 1; i > 0; i--)
        {
            // The integer Random.Range excludes its upper bound, so i + 1 lets an element stay in
            // place, which an unbiased Fisher–Yates shuffle needs.
            int j = UnityEngine.Random.Range(0, i + 1);
            string t = result[i];
            result[i] = result[j];
            result[j] = t;
        }
        return result;
    }

    /// <summary>Reads "AccShopData" ("SET_ACC_BUY",...) into DataManager's shop list.</summary>
    public static void SetAccessoryShopList()
    {
        var list = DataManager.Instance.m_AccessoryShopList;
        list.Clear();
        foreach (string entry in ObscuredPrefs.GetString("AccShopData").Split(','))
        {
            string[] v = entry.Split('_');
            // Only entries with exactly three '_'-separated fields are read; an empty pref adds
            // none.
            if (v.Length == 3)
                list.Add(new AccessoryShopStruct { SET_NO = Int(v[0]), ACC_NO = Int(v[1]), BUY = Int(v[2]) });
        }
    }

    /// <summary>Reads "AccSlotData" ("6_6_6_6_6") into DataManager's slot counts; missing slots get the starting 6.</summary>
    public static void SetAccessorySlot()
    {
        var list = DataManager.Instance.m_AccessorySlotList;
        list.Clear();
        foreach (string v in ObscuredPrefs.GetString("AccSlotData").Split('_'))
            if (v.Length > 0) list.Add(Int(v));
        while (list.Count < 5) list.Add(6);
    }
    #endregion

    #region relics and pets
    /// <summary>Fills a level list from a pref "a,b,c"; reset (a new account) starts it at zeros and saves it.</summary>
    static void LoadLevels(string key, List<ObscuredInt> list, int count, bool reset)
    {
        list.Clear();
        if (!reset)
            foreach (string v in ObscuredPrefs.GetString(key).Split(','))
                if (v.Length > 0 && list.Count < count) list.Add(Int(v));
        while (list.Count < count) list.Add(0);
        var sb = new StringBuilder();
        // The list is written back, so saved "3,1" with count 4 becomes "3,1,0,0", and a reset
        // stores all zeros.
        foreach (var v in list) sb.Append(sb.Length > 0 ? "," : "").Append((int)v);
        ObscuredPrefs.SetString(key, sb.ToString());
    }

    public static void SetPetShopData(bool reset = false)
    {
        Load();
        // The number of levels follows the petshop table, so Load must run first.
        LoadLevels("PetShop", DataManager.Instance.m_PetShopList, s_PetShop.Count, reset);
    }

    public static void SetAncientRelicDataList(bool reset = false)
    {
        LoadLevels("AncientRelic", DataManager.Instance.m_AncientLvList, AncientRelicCnt, reset);
    }

    public static void SetLegendRelicDataList(bool reset = false)
    {
        LoadLevels("LegendRelic", DataManager.Instance.m_LegendLvList, LegendRelicCnt, reset);
        // Legend relics keep two level lists of the same length under separate keys.
        LoadLevels("LegendRelicDiaLv", DataManager.Instance.m_LegendDiaLvList, LegendRelicCnt, reset);
    }

    /// <summary>
    /// Both wrappers reload from the prefs, with no reset.
    /// </summary>
    public static void SetAncientRelicLv() { SetAncientRelicDataList(); }

    public static void SetLegendRelicLv() { SetLegendRelicDataList(); }

    public static Dictionary<string, string> GetPetShopListByNo(int no)
    {
        Load();
        // The index is clamped, so 99 with five rows reads row 4 and a negative number reads row
        // 0. At least one petshop row is needed.
        return new Dictionary<string, string> { { "path", s_PetShop[Math.Max(0, Math.Min(no, s_PetShop.Count - 1))] } };
    }

    /// <summary>The five class pets (dragon K, wolf S, unicone A, bird W, turtle D), tiers 1..5.</summary>
    public static void SetPetPathList()
    {
        s_PetPaths.Clear();
        foreach (string pet in new[] { "dragon", "wolf", "unicone", "bird", "turtle" })
            for (int tier = 1; tier <= 5; tier++) s_PetPaths.Add("pet_" + pet + "_" + tier);
    }

    public static List<string> GetPetPathList() { return s_PetPaths; }

    /// <summary>The random relics' icons in the collection's order.</summary>
    public static void SetRelicPathList()
    {
        s_RelicPaths.Clear();
        // Reads the relic table again on each call and keeps column 5.
        foreach (var r in Table("relic")) s_RelicPaths.Add(r[5]);
    }

    public static List<string> GetRelicPathList() { return s_RelicPaths; }
    #endregion

    #region materials, roulette, shop, tournament
    public static List<Materials> GetMaterialsBySysNo() { Load(); return s_Materials; }

    /// <summary>Alchemy results 0..23 (23 is the gem jewel); gold follows them.</summary>
    public static List<Materials> GetCombineList() { Load(); return s_Combine; }

    /// <summary>Eight different prizes for the wheel.</summary>
    public static List<int> GetRouletteList()
    {
        Load();
        var all = new List<string>();
        foreach (var r in s_Roulette) all.Add(r.NO.ToString());
        var list = new List<int>();
        // Takes up to eight distinct numbers from a shuffled copy; fewer rows give fewer prizes.
        foreach (string no in ShuffleList(all).GetRange(0, Math.Min(8, all.Count))) list.Add(Int(no));
        return list;
    }

    public static Roulette GetRouletteByNo(int no)
    {
        Load();
        // A number not in the table gives an empty Roulette, not null.
        return s_Roulette.Find(r => r.NO == no) ?? new Roulette();
    }

    public static void GetShopOncePackage()
    {
        Load();
        var dict = DataManager.Instance.m_OncePackageDict;
        dict.Clear();
        // Each package dictionary is copied, so edits to the shop's copy leave the table rows
        // unchanged.
        foreach (var p in s_Packages) dict.Add(new Dictionary<string, string>(p));
    }

    public static Growth GetGrowPackAtStage(int stage)
    {
        Load();
        Growth g;
        // A stage with no grow pack gets a Growth with every reward at 0.
        return s_Growth.TryGetValue(stage, out g) ? g : new Growth();
    }

    static List<Dictionary<string, int>> RewardList(string kind)
    {
        Load();
        var list = new List<Dictionary<string, int>>();
        foreach (var r in s_Tournament)
            if (r[0] == kind) list.Add(new Dictionary<string, int> { { "rank", Int(r[1]) }, { "dia", Int(r[2]) }, { "honor", Int(r[3]) } });
        return list;
    }

    static Dictionary<string, int> RewardByRank(string kind, int rank)
    {
        // Rows are tested in table order, so their rank caps must ascend. With caps 1, 3 and 10,
        // rank 2 matches the cap-3 row.
        foreach (var d in RewardList(kind))
            if (rank >= 1 && rank <= d["rank"]) return d;
        // Rank 0, a negative rank, or a rank past every cap gets zero rewards and keeps its rank.
        return new Dictionary<string, int> { { "rank", rank }, { "dia", 0 }, { "honor", 0 } };
    }

    public static List<Dictionary<string, int>> GetTournamentPersonalRewardList() { return RewardList("P"); }
    public static List<Dictionary<string, int>> GetTournamentTeamRewardList() { return RewardList("T"); }
    public static Dictionary<string, int> GetTournamentPersonalRewardByGroup(int rank) { return RewardByRank("P", rank); }
    public static Dictionary<string, int> GetTournamentTeamRewardByGroup(int rank) { return RewardByRank("T", rank); }
    #endregion

    #region costumes and looks
    public static List<Costume> GetCostumeArmorListForCloset() { Load(); return s_CostumeArmor; }
    public static List<Costume> GetCostumeSwordListForCloset() { Load(); return s_CostumeSword; }
    public static List<Costume> GetCostumeArmorListForShop() { return ShopList("A"); }
    public static List<Costume> GetCostumeSwordListForShop() { return ShopList("S"); }
    public static Costume GetCostumeArmorForShopByNo(int no) { return ByNo(s_CostumeArmor, no); }
    public static Costume GetCostumeSwordForShopByNo(int no) { return ByNo(s_CostumeSword, no); }
    public static Costume GetCostumeArmorForClosetByNo(int no) { return ByNo(s_CostumeArmor, no); }
    public static Costume GetCostumeSwordForClosetByNo(int no) { return ByNo(s_CostumeSword, no); }

    static Costume ByNo(List<Costume> list, int no)
    {
        Load();
        // Costume is a class, so ?? can replace a missing NO with an empty Costume; shop and
        // closet lookups share this search.
        return list.Find(c => c.NO == no) ?? new Costume();
    }

    static List<Costume> ShopList(string kind)
    {
        Load();
        // Builds the same kind+NO key as Load, for example "A5", to leave out costumes not sold in
        // the shop.
        return (kind == "S" ? s_CostumeSword : s_CostumeArmor).FindAll(c => !s_NotInShop.Contains(kind + c.NO));
    }

    public static List<Character> GetCurrentCharacters() { return s_Characters; }

    public static void SetCurrentCharacters()
    {
        s_Characters.Clear();
        // The five entries must exist before the resets, because ResetCurrentCharacters rebuilds
        // the whole list whenever it finds fewer.
        for (int i = 0; i < Jobs.Length; i++) s_Characters.Add(new Character());
        for (int i = 0; i < Jobs.Length; i++) ResetCurrentCharacters(i);
    }

    /// <summary>Rebuilds a hero's parts from the armor and weapon (or costume) he wears now.</summary>
    public static void ResetCurrentCharacters(int slot)
    {
        // Called before SetCurrentCharacters, this builds all five heroes instead of one slot.
        if (s_Characters.Count < Jobs.Length)
        {
            SetCurrentCharacters();
            return;
        }
        var pd = PlayerData.Instance;
        // A worn costume's PATH "k/s/a/w/d" is split and the slot picks its class's sprite. The
        // costume index is a position in the closet list, not the costume NO.
        string armor = pd.NowArmorFlag[slot] ? GetCostumeArmorListForCloset()[pd.NowArmorIdx[slot]].PATH.Split('/')[slot]
            : ArmorDataManager.Instance.Get_SpriteName(Jobs[slot], pd.NowArmorIdx[slot]);
        string sword = pd.NowSwordFlag[slot] ? GetCostumeSwordListForCloset()[pd.NowSwordIdx[slot]].PATH.Split('/')[slot]
            : SwordDataManager.Instance.Get_SpriteName(Jobs[slot], pd.NowSwordIdx[slot]);
        var parts = s_Characters[slot].PARTS;
        parts.Clear();
        // Eleven parts in all: nine body sprites, then two weapon halves "<sword>_1" and
        // "<sword>_2".
        foreach (string p in BodyParts) parts[p] = LoadSprite(armor + "_" + p);
        parts["weapon1"] = LoadSprite(sword + "_1");
        parts["weapon2"] = LoadSprite(sword + "_2");
    }

    static Sprite LoadSprite(string name)
    {
        // Looks under Resources/Character. A missing sprite yields null instead of an error.
        return Resources.Load("Character/" + name, typeof(Sprite)) as Sprite;
    }

    public static void SetUnitSpriteName(UI2DSprite sprite, ObscuredString id)
    {
        // The id names a sprite under Resources/Character, as in LoadSprite.
        sprite.sprite2D = LoadSprite(id);
    }

    /// <summary>Weapon resource ids from 1000 up are skins.</summary>
    public static WeaponSkin GetWeaponSkin(int id) { return new WeaponSkin { B = id >= 1000 }; }

    /// <summary>A weapon/armor resource id: id % 5 is the class (K,S,A,W,D), id / 5 the level.</summary>
    public static Dictionary<string, string> GetWeaponArmorType(int id)
    {
        // Id 12 gives class "A" (12 % 5 = 2) and level 2, shown as "LV.3". A negative id uses its
        // absolute value, so -7 reads like 7.
        string job = Jobs[Math.Abs(id) % 5];
        int lv = Math.Abs(id) / 5;
        return new Dictionary<string, string> { { "Name", job }, { "LimitString", "LV." + (lv + 1) },
            { "StatString", (int)ArmorDataManager.Instance.ArmorIndex(lv, "power") + "%" }, { "ItemString", ArmorDataManager.Instance.GetArmorName(job, lv) } };
    }
    #endregion
}
