/*
 * Switches a two-tab window: each handler plays a click sound, turns on one tab and its matching
 * child panel, and turns off the other pair.
 */
using UnityEngine;

public class IngreWindow : MonoBehaviour
{
    [SerializeField] private GameObject[] Tap;
    [SerializeField] private GameObject[] Child;

    public void Tap1()
    {
        SoundGM.Instance.CallSound_1();
        Tap[0].SetActive(true);
        Tap[1].SetActive(false);

        Child[0].SetActive(true);
        Child[1].SetActive(false);
    }

    public void Tap2()
    {
        SoundGM.Instance.CallSound_1();
        Tap[0].SetActive(false);
        Tap[1].SetActive(true);

        Child[0].SetActive(false);
        Child[1].SetActive(true);
    }
}
