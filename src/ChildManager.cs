/*
 * Registers five prefab pools with PoolManager on start, keyed 1 to 5 for m_Materials, m_Golds,
 * m_Dias, m_Honors and m_Keys, with initial sizes 10, 20, 10, 2 and 5.
 */
using UnityEngine;

public class ChildManager : MonoBehaviour
{
    public GameObject m_Materials;
    public GameObject m_Golds;
    public GameObject m_Dias;
    public GameObject m_Honors;
    public GameObject m_Keys;
    // Use this for initialization
    void Start()
    {
        PoolManager.Instance.CreatePool(1, this.m_Materials, 10);
        PoolManager.Instance.CreatePool(2, this.m_Golds, 20);
        PoolManager.Instance.CreatePool(3, this.m_Dias, 10);
        PoolManager.Instance.CreatePool(4, this.m_Honors, 2);
        PoolManager.Instance.CreatePool(5, this.m_Keys, 5);     
    }    
}
