/*
 * Pairs an obscured flag with an obscured level, each exposed through a plain read/write property.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public struct ReturnValue 
{
	private ObscuredBool m_Flag;
	private ObscuredInt m_Lv;
	
	public ObscuredBool FLAG
	{
		get	{ return this.m_Flag;}
		set	{ this.m_Flag = value;}
	}

	public ObscuredInt LV
	{
		get	{ return this.m_Lv; }
		set { this.m_Lv = value;}
	}
}
