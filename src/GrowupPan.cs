/*
 * Holds one reward row's label and buff icon references, filled by GrowUpWindow.
 */
using UnityEngine;

public class GrowupPan : MonoBehaviour 
{
	public UILabel m_Label_stage;
	public UILabel m_Label_dia;
	public UILabel m_Label_honor;
	public UILabel m_Label_powder;
	public UILabel m_Label_buff;
	public UISprite m_BuffImage;
}
