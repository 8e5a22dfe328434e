/*
 * Draws one cell of the materials list and sends clicks back: the owner passes select and lock
 * callbacks in SetData, and the cell hands them its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// A cell of the materials list: icon, count, selection mark and the lock that keeps the material out of "sell all".
public class MaterialItemManager : MonoBehaviour
{
    public UISprite m_IconImage;
    public UILabel m_CntLabel;
    public GameObject m_SelectedObj;
    public GameObject m_LockObj;

    ObscuredInt m_Idx;
    Action<ObscuredInt> m_OnSelect, m_OnLock;

    public void SetData(List<Materials> list, int idx, Action<ObscuredInt> onSelect, Action<ObscuredInt> onLock, ObscuredInt selected)
    {
        m_Idx = idx;
        m_OnSelect = onSelect;
        m_OnLock = onLock;

        m_IconImage.spriteName = list[idx].IMAGE;
        PlayerData pd = CSingleton<PlayerData>.Instance;
        // Indices below 38 are materials mapped through ExecReturnIdx; 38 and up read catalysts,
        // so 39 shows m_Catal[1].
        m_CntLabel.text = CSingleton<StringManager>.Instance.AddComma(idx < 38 ? pd.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(idx)] : pd.m_Catal[idx - 38]);
        m_SelectedObj.SetActive(idx == selected);
        m_LockObj.SetActive(ObscuredPrefs.GetBool(LockKey()));
    }

    string LockKey()
    {
        // One key per list index, such as material_lock_5.
        return CSingleton<StringManager>.Instance.Concat("material_lock_", m_Idx.ToString());
    }

    public void OnClickItem()
    {
        SoundGM.Instance.CallSound_1();
        m_OnSelect(m_Idx);
    }

    public void OnClickLockBtn()
    {
        SoundGM.Instance.CallSound_1();
        // Flips the saved lock for this index, then calls the owner's lock callback with that
        // index.
        ObscuredPrefs.SetBool(LockKey(), !ObscuredPrefs.GetBool(LockKey()));
        m_OnLock(m_Idx);
    }
}
