using UnityEngine;

// The scrolling background: it moves while the team walks (Enemy.m_MoveFlag); its picture follows the stage or the tournament.
public class BGMove : CSingleton<BGMove>
{
	public UISprite m_BG;
	public float m_Speed = 2f;

	void Update()
	{
		if (!Enemy.Instance.m_MoveFlag) return;
		Vector3 p = transform.localPosition;
		p.x = (p.x - m_Speed * Time.deltaTime) % 20f;
		transform.localPosition = p;
	}

	public void MoveStop()
	{
		Enemy.Instance.m_MoveFlag = false;
	}

	public void BGChange()
	{
		m_BG.spriteName = DataManager.Instance.m_PlayingTournament ? "bg_tournament" : "bg_" + ((int)PlayerData.Instance.Stage / 100 % 5 + 1);
	}
}
