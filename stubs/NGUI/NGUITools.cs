// Stand-in for NGUI's NGUITools: adding prefab copies under a parent and finding a layer's camera.
using UnityEngine;

public static class NGUITools
{
	// A live copy of the prefab, named like it, under parent with the parent's layer and a unit local transform.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Cameras keep no culling masks here, so every layer is drawn by the main camera.
	public static Camera FindCameraForLayer(int layer) => Camera.main;
}
