/*
 * After a serialized delay in seconds, sets the object's local z to a serialized value, keeping
 * the x and y it had when Start ran.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivePos : MonoBehaviour
{
    [SerializeField]
    private float time = 0;
    [SerializeField]
    private float PosZ = 0;

    // Use this for initialization
    void Start ()
    {
        StartCoroutine ( C_timer () );
    }
	
    IEnumerator C_timer()
    {
        Vector3 vec3_pos = this.gameObject.transform.localPosition;

        yield return new WaitForSeconds(time);

        vec3_pos.z = PosZ;

        this.gameObject.transform.localPosition = vec3_pos;
    }	
}
