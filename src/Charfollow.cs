/*
 * Moves this object each frame to follow TargetOBJ, using one of four modes chosen by the
 * serialized flags. Talkbox takes priority, then shield, then AssPaticle.
 */
using UnityEngine;

public class Charfollow : MonoBehaviour
{
    [SerializeField]
    private bool AssPaticle;
    [SerializeField]
    private bool Talkbox;
    [SerializeField]
    private bool shield;

    [SerializeField]
    private GameObject TargetOBJ;

    /// <summary>
    /// Scratch position reused each frame, so axes that a mode leaves unset keep the object's
    /// current values.
    /// </summary>
    Vector3 vec3_pos;

    /// <summary>
    /// Horizontal offset from the target, used by every mode except Talkbox; Posy is the vertical
    /// offset, used only by shield.
    /// </summary>
    [SerializeField]
    float value;

    [SerializeField]
    private float Posy;
    // Update is called once per frame
    void Update()
    {
        if (Talkbox)
        {
            // Once hidden, Update no longer runs, so the box stays off until something else
            // reactivates it.
            if (gameObject.transform.localPosition.y < 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // Maps the target from its layer's camera into this object's camera through
                // viewport space; assigning a Vector2 below sets z to 0.
                Camera targetCamera = NGUITools.FindCameraForLayer(TargetOBJ.layer);

                Camera ownCamera = NGUITools.FindCameraForLayer(gameObject.layer);

                Vector2 toPosition = ownCamera.ViewportToWorldPoint(targetCamera.WorldToViewportPoint(TargetOBJ.transform.position));

                gameObject.transform.position = new Vector2(toPosition.x, toPosition.y + 0.15f);
            }
        }
        else if (shield)
        {
            // Copies both offsets onto the target position and keeps its own z.
            vec3_pos = gameObject.transform.position;

            vec3_pos.x = TargetOBJ.transform.position.x + value;

            vec3_pos.y = TargetOBJ.transform.position.y + Posy;

            gameObject.transform.position = vec3_pos;
        }
        else if (AssPaticle)
        {
            // Follows x every frame but copies y only while the target is below 0. For example,
            // value 0.5 with the target at (2,-1) gives (2.5,-1), while a target at (2,3) leaves y
            // where it was.
            vec3_pos = gameObject.transform.position;

            vec3_pos.x = TargetOBJ.transform.position.x + value;

            if (TargetOBJ.transform.position.y < 0f)
            {
                vec3_pos.y = TargetOBJ.transform.position.y;
            }

            gameObject.transform.position = vec3_pos;
        }
        else
        {
            // Same rule as AssPaticle, for objects with no flag set.
            vec3_pos = gameObject.transform.position;

            vec3_pos.x = TargetOBJ.transform.position.x + value;

            if (TargetOBJ.transform.position.y < 0f)
            {
                vec3_pos.y = TargetOBJ.transform.position.y;
            }

            gameObject.transform.position = vec3_pos;
        }
    }
}
