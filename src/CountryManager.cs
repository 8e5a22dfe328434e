/*
 * Singleton panel that holds the country lists and a diamond confirmation popup. Show sets a
 * tournament callback, ExecuteTournament runs it and Hide clears it. ShowPopup sets a separate
 * popup callback, which the yes button runs.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class CountryManager : MonoBehaviour
{
    private static CountryManager m_Instance = null;

    private Action m_Callback;
    private Action m_TournamentCallback;

    [SerializeField] private GameObject m_DiaPopup;

    public static CountryManager Instance
    {
        get { return m_Instance; }
    }

	private void Start()
	{
        // The first instance to run Start wins, and Instance is null until then. Start then closes
        // the popup and hides the panel.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        OnClickNoBtn();
        Hide();
    }

	public void Show(Action callback = null)
    {
        if (callback != null)
        {
            m_TournamentCallback = callback;
        }

        this.gameObject.SetActive(true);
        OnClickNoBtn();
    }

    public void Hide()
    {
        m_TournamentCallback = null;
        this.gameObject.SetActive(false);
    }

    public void OnClickTab()
	{
        SoundGM.Instance.CallSound_1();
    }

    public void ShowPopup(Action callback = null)
    {
        // A null callback keeps the previous one, and m_Callback is never cleared, so the yes
        // button runs the last callback stored.
        if (callback != null)
        {
            m_Callback = callback;
        }

        m_DiaPopup.SetActive(true);
    }

    public void HidePopup()
    {
        m_DiaPopup.SetActive(false);
    }

    public void OnClickYesBtn()
    {
        if (m_Callback != null)
        {
            m_Callback();
        }
    }

    public void OnClickNoBtn()
    {
        HidePopup();
    }
    
    public void ExecuteTournament()
    {
        if (m_TournamentCallback != null)
        {
            m_TournamentCallback();
        }
    }
}
