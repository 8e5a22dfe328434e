/*
 * Handles one country cell: SetData ties it to a continent and index and shows the matching flag
 * sprite. OnClickCountry saves that sprite name in DataManager as the chosen country. A first
 * choice asks for a yes/no confirmation, while changing a choice goes through CountryManager's
 * diamond popup and costs m_RechoiceDiaCnt diamonds. Each accepted choice then calls the stored
 * action.
 */
using UnityEngine;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class CountryCellManager : MonoBehaviour
{
    public UISprite m_National;
    public GameObject m_SelectedImg;

    private Action<Continent, ObscuredInt> m_Action;
    private ObscuredInt m_SelectedIdx = 0;
    private Continent m_Continent;

    /// <summary>
    /// Diamonds charged to change a country that was already chosen.
    /// </summary>
    private ObscuredInt m_RechoiceDiaCnt = 1000;

    public void SetData(Action<Continent, ObscuredInt> action, Continent continent, int idx)
    {
        // A null action keeps the action stored by an earlier SetData, so a reused cell can still
        // fire its old callback.
        if (action != null)
        {
            m_Action = action;
        }

        m_SelectedIdx = idx;
        m_Continent = continent;

        ObscuredString continentPrefix = string.Empty;
        switch (continent)
        {
            case Continent.Asia:
                continentPrefix = "asia_";
                break;
            case Continent.America:
                continentPrefix = "america_";
                break;
            case Continent.Africa:
                continentPrefix = "africa_";
                break;
            case Continent.Oceania:
                continentPrefix = "oceania_";
                break;
            case Continent.Europe:
                continentPrefix = "europe_";
                break;
        }

        // Sprite names start at 1: Asia with idx 0 gives asia_1, and Europe with idx 40 gives
        // europe_41. A continent not in the switch leaves the prefix empty, so the name is just
        // the number.
        m_National.spriteName = CSingleton<StringManager>.Instance.Concat(continentPrefix, (idx + 1).ToString());
        m_National.MakePixelPerfect();
        m_National.transform.localScale = new Vector2(0.7f,0.7f);

        // The marker is matched against the ObscuredPrefs key selected_nation, not against the
        // DataManager.m_CountryCodePath that OnClickCountry writes.
        m_SelectedImg.SetActive(CSingleton<StringManager>.Instance.Compare(m_National.spriteName, ObscuredPrefs.GetString("selected_nation")));
    }

    public void OnClickCountry()
	{
        if (!CSingleton<StringManager>.Instance.Compare(m_National.spriteName, string.Empty))
        {
            ObscuredString temp_prev = CSingleton<DataManager>.Instance.m_CountryCodePath;

            // Clicking the country that is already chosen does nothing.
            if (!CSingleton<StringManager>.Instance.Compare(m_National.spriteName, temp_prev))
            {
                // An empty previous value means no country has been chosen yet, so the first pick
                // is free and only needs confirming.
                if (CSingleton<StringManager>.Instance.Compare(temp_prev, string.Empty))
                {
                    IdleGameManager.Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
                    IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT,
                        CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                        CSingleton<StringManager>.Instance.GetString("str_option_country_change"),
                        delegate
                        {
                            IdleGameManager.Instance.cpopup.Hide();
                            CSingleton<DataManager>.Instance.m_CountryCodePath = m_National.spriteName;

                            if (m_Action != null)
                            {
                                m_Action(m_Continent, m_SelectedIdx);
                            }
                        },
                        delegate
                        {
                            IdleGameManager.Instance.cpopup.Hide();
                        },
                        null,
                        delegate
                        {
                            IdleGameManager.Instance.cpopup.Hide();
                        });
                }
                else
                {
                    CountryManager.Instance.ShowPopup(delegate 
                    {
                        // The balance is checked when the popup's yes button fires. With Dia at
                        // 999 the popup closes and Menu shows the no-diamond screen, and nothing
                        // is charged.
                        if (CSingleton<PlayerData>.Instance.Dia < m_RechoiceDiaCnt)
                        {
							CountryManager.Instance.HidePopup();
							Menu.Instance.Btn_Nodia_On();
							return;
						}

                        CountryManager.Instance.HidePopup();

						// The negative amount takes the diamonds away before the new country is
						// stored.
						CSingleton<PlayerData>.Instance.SetDia(-m_RechoiceDiaCnt);
						CSingleton<DataManager>.Instance.m_CountryCodePath = m_National.spriteName;

						if (m_Action != null)
						{
							m_Action(m_Continent, m_SelectedIdx);
						}
					});
                }

            }
        }
        else
        {
            // Reached only when the sprite name is empty: it stores that empty name and calls the
            // action with no popup.
            CSingleton<DataManager>.Instance.m_CountryCodePath = m_National.spriteName;
            if (m_Action != null)
            {
                m_Action(m_Continent, m_SelectedIdx);
            }
        }
    }
}
