// The game's small data records and enums, filled from the tables under Resources/Data by GameDataManager.
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>A shop/closet costume. PATH holds one sprite per class "k/s/a/w/d", PRICE is "one class/all five".</summary>
public class Costume
{
    public int NO;
    public string NAME, ABILITY, STAND, PATH, PRICE;
    public int BIT_NO;
}

/// <summary>An accessory (SET_NO 1..50, ACC_NO 1..5). A struct: a copy whose PRICE is discounted leaves the table alone.</summary>
public struct Accessary
{
    public int SET_NO, ACC_NO, PRICE;
    public string NAME, PARTS, ABILITY;
    public float VALUES;
    internal int AB;
}

/// <summary>A mission. READY 1 = goal reached, OPEN 1 = reward taken; an infinite ("I") mission's goal grows with STEP.</summary>
public struct Quest
{
    public string TYPE, R_TYPE;
    public int NO, CNT, READY, OPEN, STEP, R_CNT;
    internal int BASE;
    public int GOAL { get { return TYPE == "I" ? BASE * Math.Max(STEP, 1) : BASE; } }
}

public class Mileage
{
    public int HONOR, DIA, POWDER;
}

public class Materials
{
    public string NAME, IMAGE;
    public List<string> COMMENT = new List<string>();
    public List<string> CONDITION = new List<string>();
}

public class Roulette
{
    public int NO, TIME;
    public string NAME, PATH;
}

/// <summary>A grow-up pack reward; BUFF is in minutes.</summary>
public class Growth
{
    public int DIA, HONOR, POWDER, BUFF;
}

/// <summary>A hero's current look: part name -> sprite.</summary>
public class Character
{
    public Dictionary<string, Sprite> PARTS = new Dictionary<string, Sprite>();
    public List<DataRow> rows = new List<DataRow>();
    public int currentSet;
}

/// <summary>One row of a parts table, read by column name or position.</summary>
public class DataRow
{
    Dictionary<string, string> m_Cols = new Dictionary<string, string>();
    List<string> m_Values = new List<string>();
    public void Add(string col, string value) { m_Cols[col] = value; m_Values.Add(value); }
    public string this[string col] { get { return m_Cols[col]; } }
    public string this[int idx] { get { return m_Values[idx]; } }
}

public enum DataRowOrder { JobName, Description }

public class WeaponSkin
{
    public bool B;
}

/// <summary>Gold a boss of the current stage gives: the offline reward per 10 minutes.</summary>
public class BossGoldValue
{
    public double LoginGold()
    {
        return Math.Round(50 * Math.Pow(1.05, Math.Min((int)PlayerData.Instance.Stage, 5000) - 1));
    }
}

/// <summary>Relic keys: a boss every 10 stages gives stage/10 keys; a tournament gives ten bosses' worth plus 10.</summary>
public class RelicKeyCalculate
{
    public double BossKillKey(ObscuredInt stage) { return Math.Floor((int)stage / 10.0); }
    public double RelicCaculate(ObscuredInt stage) { return 10 * BossKillKey(stage) + 10; }
}

public enum Continent { Asia, America, Africa, Oceania, Europe }

public enum AdCoolType { DIA, HONOR, ITEM }

/// <summary>Operation event ids as DataManager.GetCurrentEvent takes them.</summary>
public enum EventType { SPECIAL = 4 }

/// <summary>Mission numbers counted from outside the mission tables' callers.</summary>
public enum MISSIONTYPE { AD = 1 }

public class MissionDataManager
{
    public enum MissionTarget { D4 = 4 }
}

public static class JobTag
{
    public const string D = "D";
}
