/*
 * One shared NGUI popup dialog that other code configures and shows, reached through a static
 * Instance set in Awake. Callers size it with SetWidget, set button captions with SetBtnLabel,
 * then call Init, which shows it, picks the visible buttons by TYPE and stores the callbacks the
 * button handlers call. The handlers run the stored callback and leave hiding to it, except the X
 * button with no callback. After a click or a Hide, Check restores Time.timeScale to 1 when the
 * game was slowed and no blocking tagged object exists.
 */
using UnityEngine;
using System;

public class CPopup : MonoBehaviour
{
    private static CPopup _instance = null;
    public enum TYPE
    {
        SELECT,
        CONFIRM,
        EMPTY,
    }
    public GameObject _okBtn;
    public GameObject _cancelBtn;
    public GameObject _confirmBtn;
    public UISprite _body_back;
    public UILabel _title;
    public UILabel _msg;
    public UILabel _okLabel;
    public UILabel _cancelLabel;
    public UILabel _confirmLabel;
    public Action _okCallback;
    public Action _cancelCallback;
    public Action _confirmCallback;
    public Action _xCallback;
    public bool _isActive;

    public static CPopup Instance { get { return _instance; } }

    void Awake()
    {
        // The last CPopup to awake becomes Instance; it survives scene loads and starts hidden.
        _instance = this;
        DontDestroyOnLoad(this);
        Hide();
    }

    public void SetWidget(int width, int height)
    {
        _body_back.width = width;
        _body_back.height = height;
    }

    public void SetBtnLabel(string okLabel, string cancelLabel, string confirmLabel = "")
    {
        _okLabel.text = okLabel;
        _cancelLabel.text = cancelLabel;
        _confirmLabel.text = confirmLabel;
    }

    /// <summary>
    /// SELECT shows OK and Cancel, CONFIRM shows only Confirm, and EMPTY shows no buttons.
    /// </summary>
    public void Init(TYPE type, string title, string msg, Action okCallback, Action cancelCallback, Action confirmCallback, Action xCallback = null)
    {
        Show();

        if (type == TYPE.SELECT)
        {
            _okBtn.SetActive(true);
            _cancelBtn.SetActive(true);
            _confirmBtn.SetActive(false);
        }
        else if (type == TYPE.CONFIRM)
        {
            _okBtn.SetActive(false);
            _cancelBtn.SetActive(false);
            _confirmBtn.SetActive(true);
        }
        else
        {
            _okBtn.SetActive(false);
            _cancelBtn.SetActive(false);
            _confirmBtn.SetActive(false);
        }      

        // The X callback is replaced on every Init, even with null, which makes the X button fall
        // back to Hide.
        _xCallback = xCallback;

        _title.text = title;
        // For EMPTY, the message and the three button callbacks keep their values from the
        // previous Init.
        if (type != TYPE.EMPTY)
        {
            _msg.text = msg;
            _okCallback = okCallback;
            _cancelCallback = cancelCallback;
            _confirmCallback = confirmCallback;
        }
    }

    public void OnClickOkBtn()
    {
        // The callback decides whether the popup closes; this handler does not hide it.
        _okCallback();
        if (Time.timeScale < 1.0f)
        {
            Check();
        }
    }
    public void OnClickCancelBtn()
    {
        _cancelCallback();
        if (Time.timeScale < 1.0f)
        {
            Check();
        }
    }
    public void OnClickConfirmBtn()
    {
        _confirmCallback();
        if (Time.timeScale < 1.0f)
        {
            Check();
        }
    }
    public void OnClickXBtn()
    {       
        if (_xCallback != null)
        {
            _xCallback();
        }
        else
        {
            Hide();
        }
        if (Time.timeScale < 1.0f)
        {
            Check();
        }
    }
    public void Show()
    {
        _isActive = true;
        gameObject.SetActive(true);
    }
    public void Hide()
    {        
        // A sound from SoundGM plays only when the loaded scene is MainScene.
        if(Application.loadedLevelName == "MainScene")
            SoundGM.Instance.CallSound_1();

        _isActive = false;

        if ( Time.timeScale < 1.0f )
        {
            Check();
        }

        gameObject.SetActive(false);
    }
    /// <summary>
    /// Time.timeScale goes back to 1 only when no active object tagged SMW, Relic or T exists,
    /// since FindWithTag returns active objects only; if any is present, the slowed scale stays.
    /// </summary>
    void Check()
    {
        GameObject smw = GameObject.FindWithTag("SMW");
        GameObject relic = GameObject.FindWithTag("Relic");
        GameObject t = GameObject.FindWithTag("T");

        if ( smw == null && relic == null && t == null )
            Time.timeScale = 1.0f;
    }
}
