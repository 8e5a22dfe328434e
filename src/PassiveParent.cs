/*
 * Hides the first five objects in IMg when the component starts. Setting is public and repeats
 * this reset, and IMg must hold at least five entries.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PassiveParent : MonoBehaviour {
    [SerializeField]
    private GameObject[] IMg;
    [SerializeField]
    private ObscuredString Class = string.Empty;
	
    void Start()
    {
        Setting();
    }

    public void Setting()
    {
        IMg[0].SetActive(false);
        IMg[1].SetActive(false);
        IMg[2].SetActive(false);
        IMg[3].SetActive(false);
        IMg[4].SetActive(false);
    }
}
