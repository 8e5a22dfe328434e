/*
 * Hides its object 2 unscaled seconds after each enable. OnClick restarts this countdown and
 * zeroes the counters of the two linked DelayActive objects.
 */
using System.Collections;
using UnityEngine;

public class DelayActive : MonoBehaviour
{

	[SerializeField] private DelayActive m_delayactive1;
	[SerializeField] private DelayActive m_delayactive2;
	IEnumerator C_method;
	public float m_time = 0f;

	private void OnEnable()
	{
		StartCoroutine(C_timer());
	}

	void OnClick()
	{
		m_time = 0f;
		Timeinit();
	}

	public void Timeinit()
	{
		m_delayactive1.m_time = 0f;
		m_delayactive2.m_time = 0f;
	}

	IEnumerator C_timer()
	{
		m_time = 0f;
		while (m_time < 2f)
		{
			m_time += Time.unscaledDeltaTime;
			yield return null;
		}
		this.gameObject.SetActive(false);
	}
}
