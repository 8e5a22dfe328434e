/*
 * Holds one shop row: set number, accessory number and purchase flag, each kept as an ObscuredInt
 * behind a plain get/set property.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Accessory shop struct.
/// </summary>
public struct AccessoryShopStruct
{
	private ObscuredInt 				m_SetNo;				// 세트 번호
	private ObscuredInt 				m_AccNo;				// 악세사리 번호
	private ObscuredInt 				m_Buy;					// 0이면 구매 안함, 1이면 구매함

	public ObscuredInt SET_NO
	{
		get
		{
			return m_SetNo;
		}
		set
		{
			m_SetNo = value;
		}
	}

	public ObscuredInt ACC_NO
	{
		get
		{
			return m_AccNo;
		}
		set
		{
			m_AccNo = value;
		}
	}

	/// <summary>
	/// Shop cells treat any value above 0 as bought.
	/// </summary>
	public ObscuredInt BUY
	{
		get
		{
			return m_Buy;
		}
		set
		{
			m_Buy = value;
		}
	}
}
