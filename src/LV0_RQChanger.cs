/*
 * Applies a render queue to the given material, or to the mesh renderer's first material, while
 * level time is still zero, then removes this component once time advances.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour 
{
	public Material _mat;
	public int		_renderQueue;
	public MeshRenderer _meshRender;

	void Update()
    {
        if (_meshRender != null)
        {
            _mat = _meshRender.materials[0];
        }

        if (_mat != null)
        {
            if (Time.timeSinceLevelLoad > 0.0f)
            {
                Destroy(this);
            }
            else
            {
                _mat.renderQueue = _renderQueue;
            }
        }
    }
}
