/*
 * Holds the item icon panel as a static instance, set in Awake, so other code can show or hide it
 * and re-lay out its grid.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour
{
    [SerializeField]
    private UIGrid m_TableView;

    private static ItemIcon instance = null;
    public static ItemIcon Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Setting()
    {
        m_TableView.Reposition();
    }
}
