/*
 * Spins the object around its local z axis at Speed degrees per real second: positive direction
 * when Direction_Right is set, negative otherwise.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AniRotaion : MonoBehaviour
{
    [SerializeField]
    ObscuredBool Direction_Right = false;
    [SerializeField]
    ObscuredFloat Speed = 0;
    ObscuredFloat StartTime = 0;
    ObscuredFloat second = 0;

    // Use this for initialization
    void Start ()
    {
        StartTime = Time.realtimeSinceStartup;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Real time elapsed since the last frame, ignoring Time.timeScale. Example: Speed 90 over
        // 0.5 s turns the object 45 degrees.
        second = Time.realtimeSinceStartup - StartTime;
        StartTime = Time.realtimeSinceStartup;

        if ( Direction_Right )
        {
            this.gameObject.transform.Rotate ( 0, 0, Speed * second );
        }
        else
        {
            this.gameObject.transform.Rotate ( 0, 0, -Speed * second );
        }
    }
}
