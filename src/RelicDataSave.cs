/*
 * Two value structs hold relic data, keeping names as plain strings and numbers and flags in
 * anti-cheat obscured types.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public struct RelicInfo
{
    public ObscuredInt Number;

    public string ImgName;

    public ObscuredInt PrintLv;

    public ObscuredInt MaxLv;

    public ObscuredBool MaxFlag;

    public string RelicName;

    public ObscuredInt TotalDia;
}

/// <summary>
/// Main, Side, Initial_value and Increment_value are floats; the other numbers are integers.
/// </summary>
public struct RelicValue
{
    public string Name;

    public ObscuredInt RelicLv;

    public ObscuredFloat Main;

    public ObscuredFloat Side;

    public ObscuredInt EvolutionLv;

    public ObscuredFloat Initial_value;

    public ObscuredFloat Increment_value;

    public ObscuredInt MaxLv;
}
