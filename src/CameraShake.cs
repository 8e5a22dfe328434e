/*
 * Keeps a static handle to the camera and shakes it by moving its local position at random within
 * 0.2 units of originalPos for 0.3 seconds, then puts it back. It also switches between two preset
 * sizes and positions.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	private Vector3 originalPos = new Vector3(0f, 0f, -10f);
	private Vector3 vec3_RaidPos = new Vector3(1f, -0.4f, -10f);
	/// <summary>
	/// Awake sets this every time, so Instance returns the last CameraShake to wake.
	/// </summary>
	private static CameraShake instance = null;

	public static CameraShake Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
		SetCameraSize(5f);
	}

	//------------------------------------------------------- Normal Attack
	public void StartC_Shake()
	{
		StartCoroutine(C_Shake());
	}

	IEnumerator C_Shake()
	{
		// This shake waits 0.3 seconds before it starts; C_Shake2 starts at once.
		yield return new WaitForSeconds(0.3f);
		float time = 0;

		while (time < 0.3f)
		{
			time += Time.deltaTime;
			transform.localPosition = originalPos + Random.insideUnitSphere * 0.2f;
			yield return null;
		}

		transform.localPosition = originalPos;
	}

	//------------------------------------------------------- ini_Man Attack
	public void StartC_Shake2()
	{
		StartCoroutine(C_Shake2());
	}

	IEnumerator C_Shake2()
	{
		float time = 0;
		while (time < 0.3f)
		{
			time += Time.deltaTime;
			transform.localPosition = originalPos + Random.insideUnitSphere * 0.2f;
			yield return null;
		}

		transform.localPosition = originalPos;
	}

	//------------------------------------------------------- camera_Size
	public void SetCameraSize(float size)
	{
		this.gameObject.GetComponent<Camera>().orthographicSize = size;

		// Size 7 moves the camera to vec3_RaidPos and size 5 moves it back to originalPos. Any
		// other size leaves the position as it was.
		if (size == 7)
		{
			this.gameObject.transform.position = vec3_RaidPos;
		}
		else if(size == 5)
		{
			this.gameObject.transform.position = originalPos;
		}
	}
}
