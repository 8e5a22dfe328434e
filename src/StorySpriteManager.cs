/*
 * Runs a paged story viewer over parallel sprite and talk-object lists indexed by page number.
 * SetSprite maps a story id to its first page and shows it. OnClickNextBtn advances one page. When
 * an odd end page is reached, m_StoryEnd is set, and the following call to SetStoryIndex closes
 * the viewer and runs the stored callback once. Shared state is the page number, the end flag and
 * the pending callback, which is cleared only when a story closes.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class StorySpriteManager : MonoBehaviour
{
    public static StorySpriteManager Instance { get { return m_Instance; } }
    private static StorySpriteManager m_Instance = null;

    public UI2DSprite m_StoryImage = null;
    public List<Sprite> m_Sprites = new List<Sprite>();
    public List<GameObject> m_Talks = new List<GameObject>();

    private System.Action m_Action = null;
    private ObscuredBool m_StoryEnd = false;
    private ObscuredInt m_StoryNo = 0;
    
    // Use this for initialization
    void Awake()
    {
        // Keeps the first instance; later ones do not replace it.
        if (m_Instance == null) { m_Instance = this; }
    }

    public void SetSprite(ObscuredString story_id, System.Action action)
    {
        // A null action leaves any earlier pending callback in place.
        if(action != null) { m_Action = action; }

        // Several ids share a first page: "event" and "trial_50" both start at 0, and "trial_0"
        // and "trial_200" both start at 6. An id that matches none of these keeps the current page
        // number.
        if (CSingleton<StringManager>.Instance.Compare(story_id, "event"))
        {
            m_StoryNo = 0;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "infinity"))
        {
            m_StoryNo = 2;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "jackpot"))
        {
            m_StoryNo = 4;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_0"))
        {
            m_StoryNo = 6;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_50"))
        {
            m_StoryNo = 0;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_100"))
        {
            m_StoryNo = 2;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_150"))
        {
            m_StoryNo = 4;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_200"))
        {
            m_StoryNo = 6;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_250"))
        {
            m_StoryNo = 8;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_300"))
        {
            m_StoryNo = 10;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_350"))
        {
            m_StoryNo = 12;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_400"))
        {
            m_StoryNo = 14;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_450"))
        {
            m_StoryNo = 16;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_500"))
        {
            m_StoryNo = 18;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_550"))
        {
            m_StoryNo = 20;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_600"))
        {
            m_StoryNo = 22;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_650"))
        {
            m_StoryNo = 24;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_700"))
        {
            m_StoryNo = 26;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_750"))
        {
            m_StoryNo = 28;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_800"))
        {
            m_StoryNo = 30;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_850"))
        {
            m_StoryNo = 35;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_900"))
        {
            m_StoryNo = 37;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_950"))
        {
            m_StoryNo = 39;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "trial_1000"))
        {
            m_StoryNo = 41;
        }
        else if (CSingleton<StringManager>.Instance.Compare(story_id, "synop1"))
        {
            m_StoryNo = 44;
        }

        SetStoryIndex();
    }

    private void SetStoryIndex()
    {
        // A previous page set the end flag, so this call closes the story instead of showing the
        // next page.
        if (m_StoryEnd)
        {
            if(m_Action != null)
            {
                // The callback runs before the state is reset, then it is dropped so it fires only
                // once.
                m_Action();
                m_StoryNo = 0;
                m_Action = null;
                m_StoryImage.gameObject.SetActive(false);
                m_StoryEnd = false;
                for (ObscuredInt i = 0; i < m_Talks.Count; i++ )
                {
                    if (m_Talks[i] != null)
                    {
                        m_Talks[i].SetActive(false);
                    }
                }
            }
            else
            {
                m_StoryNo = 0;
                m_StoryImage.gameObject.SetActive(false);
                m_StoryEnd = false;
                for (ObscuredInt i = 0; i < m_Talks.Count; i++)
                {
                    if (m_Talks[i] != null)
                    {
                        m_Talks[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            // These pages end a story. For example, "trial_100" starts at 2, the next tap shows 3
            // and sets the end flag, and the tap after that closes the viewer.
            switch (m_StoryNo)
            {
                case 46:
                case 43:
                case 40:
                case 38:
                case 36:
                case 34:
                case 29:
                case 27:
                case 25:
                case 23:
                case 21:
                case 19:
                case 17:
                case 15:
                case 13:
                case 11:
                case 9:
                case 7:
                case 5:
                case 3:
                case 1:
                    if (!m_StoryEnd)
                    {
                        m_StoryEnd = true;
                    }
                    break;
            }

            // Hides all talk objects, then shows only the one for this page. Null entries are
            // skipped so pages can have no talk.
            for (ObscuredInt i = 0; i < m_Talks.Count; i++)
            {
                if (m_Talks[i] != null)
                {
                    m_Talks[i].SetActive(false);
                }
            }

            if (m_Talks[m_StoryNo] != null)
            {
                m_Talks[m_StoryNo].SetActive(true);
            }

            // Both m_Sprites and m_Talks need an entry at every page number reachable here, up to
            // 46.
            m_StoryImage.sprite2D = m_Sprites[m_StoryNo];
            m_StoryImage.MakePixelPerfect();
        }
    }

    public void OnClickNextBtn()
    {
        // The page number is incremented even when the story is about to close, and the close
        // resets it to 0.
        m_StoryNo++;
        // Reaching page 44 shows the ending content and skips SetStoryIndex. This happens on the
        // tap after page 43, the end page of "trial_1000". "synop1" starts at 44 directly, so it
        // does not trigger this branch.
        if (m_StoryNo == 44)
        {
            //결말 스토리
            EndContentsManager.Instance.Show();
            return;
        }
        SetStoryIndex();
    }
}
