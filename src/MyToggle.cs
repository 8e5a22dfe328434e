/*
 * Hides the target whenever this object is enabled, if it was showing.
 */
using UnityEngine;

public class MyToggle : MonoBehaviour
{
    [SerializeField]
    GameObject ToggleTarget;

    void OnEnable()
    {
        if (ToggleTarget.activeSelf)
        {
            ToggleTarget.SetActive(false);
        }
    }
}
