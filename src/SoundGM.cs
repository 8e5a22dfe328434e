using UnityEngine;

// Sound player (prefab "Prefab/Sound/SoundGM"). Sound is a device here: the calls only keep what would play.
public class SoundGM : CSingleton<SoundGM>
{
	public bool m_Mute = false;
	public bool m_Sound = true;
	public bool m_ItemSound = false;
	public string m_Bgm = string.Empty;
	public string m_LastSound = string.Empty;

	void Play(string name)
	{
		if (m_Sound && !m_Mute) m_LastSound = name;
	}

	public void CallSound_1() { Play("sound_1"); }
	public void CallSound_2() { Play("sound_2"); }
	public void CallSound_3() { Play("sound_3"); }
	public void CallItem() { m_ItemSound = true; }
	public void CallItemOff() { m_ItemSound = false; }
	public void SoundOFF(bool on) { m_Sound = on; }
	public void Mute(bool mute) { m_Mute = mute; }
	public void CallBmgNormal() { m_Bgm = "bgm_normal"; }
}
