/*
 * Reward popup behaviour whose two public handlers are empty. GoMove is the only method with a
 * body: it shows each move point and its coin, scatters the point to a random local position, and
 * reveals the second gold label.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoginReward : MonoBehaviour {
    [SerializeField]
    private GameObject[] child;
    [SerializeField]
    private GameObject[] MovePoint;
    [SerializeField]
    private GameObject[] Coin;

    [SerializeField]
    private UILabel[] Label_gold;
    [SerializeField]
    private UnityEngine.GameObject m_Btn;

    private ObscuredDouble TempGold;
    private ObscuredInt Targettime = 300;
    private BossGoldValue BGV = new BossGoldValue();

    public void Onchild()
    {

    }
    public void Click_LoginReward()
    {
        
    }
    private void GoMove()
    {
        Vector3 position;
        position = new Vector3();
        // Coin is indexed by the MovePoint loop, so it needs at least as many entries as
        // MovePoint.
        for (int i = 0; i < MovePoint.Length; i++)
        {
            MovePoint[i].SetActive(true);
            Coin[i].SetActive(true);
            position.x = UnityEngine.Random.Range(-600, 600);
            position.y = UnityEngine.Random.Range(-600, 600);
            MovePoint[i].transform.localPosition = position;
        }
        Label_gold[1].gameObject.SetActive(true);
        
    }
}
