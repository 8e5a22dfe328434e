// Shared part of the wardrobe cells (ClosetArmorCell, ClosetSwordCell): one item of one class, locked until that class owns it.
using UnityEngine;

public abstract class ClosetCell : MonoBehaviour
{
    public UISprite m_Sprite;
    public GameObject m_Lock;

    protected string m_Job;
    protected int m_Idx;
    protected bool m_Costume;
    protected bool m_Locked;

    protected void Show(string job, int idx, bool costume, UIAtlas atlas, string sprite, bool locked)
    {
        m_Job = job;
        m_Idx = idx;
        m_Costume = costume;
        m_Locked = locked;
        m_Sprite.atlas = atlas;
        m_Sprite.spriteName = sprite;
        m_Sprite.MakePixelPerfect();
        m_Lock.SetActive(locked);
    }

    /// <summary>The value of the job's class (K, S, A, W, D).</summary>
    protected static int ByJob(string job, int k, int s, int a, int w, int d)
    {
        return new[] { k, s, a, w, d }["KSAWD".IndexOf(job)];
    }

    /// <summary>A click picks the item in the Closet: ring, details, preview, and the equip button unless locked.</summary>
    public void OnClick()
    {
        SoundGM.Instance.CallSound_1();
        Pick(Closet.Instance);
        Closet.Instance.Set_ButtonState(m_Locked);
    }

    protected abstract void Pick(Closet closet);
}
