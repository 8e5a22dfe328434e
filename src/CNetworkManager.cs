/*
 * Sends form POSTs through Unity's WWW and hands the finished WWW to a caller callback. POST
 * stamps the player id into the form, queues a NetworkData and starts CheckInternet after a short
 * delay. CheckInternet either opens the request and passes it to Response, or, when offline, shows
 * a retry-or-exit popup with a ten-second countdown run by DecreaseSecond. Response shows the same
 * popup on an error; otherwise it dequeues one entry and calls the callback. m_DelayCnt and
 * m_ClickBtn are shared by all requests. ENABLE_LOG is defined here so CLogManager.Log calls in
 * this file are kept.
 */
#define ENABLE_LOG

using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CNetworkManager : CSingleton<CNetworkManager>
{
    /// <summary>
    /// Receives the completed WWW, or null when there was no connection and no popup to retry with.
    /// </summary>
    public delegate void Callback(WWW www);
    /// <summary>
    /// Holds one request's URL, form, callback and optional popup; the same instance travels
    /// through CheckInternet, DecreaseSecond and Response, including retries.
    /// </summary>
    public class NetworkData
    {
        public NetworkData(string url, WWWForm form, Callback callback, CPopup popup)
        {
            m_Url = url;
            m_Form = form;
            m_Callback = callback;
            m_Popup = popup;
        }
        public string m_Url = string.Empty;
        public WWWForm m_Form;
        public Callback m_Callback;
        public CPopup m_Popup;
    }

    private Callback m_Callback;
    private WWWForm m_Form;
    private CPopup m_PopupManager;
    private Queue<Callback> m_CallbackQueue = new Queue<Callback>();
    private Queue<NetworkData> m_DataQueue = new Queue<NetworkData>();
    private string m_Url = string.Empty;

    /// <summary>
    /// With loading set, the spinner is shown and the reachability check waits 0.3 seconds;
    /// otherwise the wait is zero.
    /// </summary>
    public void POST(string url, WWWForm form, Callback callback, CPopup popupManager = null, bool loading = true, bool showPending = true)
    {
        if (loading)
            LoadingSpinManager.Instance.Show();

        if (form == null)
            form = new WWWForm();

        // A no-op callback replaces null so later steps can call it without a check.
        if (callback == null)
            callback = new Callback((www) => { });

        // Every request carries GOOGLE_ID from PlayerData; the passed form is changed in place, so
        // reusing one form adds the field again.
        form.AddField("GOOGLE_ID", (string)CSingleton<PlayerData>.Instance.id);
        
        NetworkData data = new NetworkData(url, form, callback, popupManager);
        // Each POST adds one queue entry, and one entry is removed when a callback is called.
        m_DataQueue.Enqueue(data);

        if (loading)
            StartCoroutine(CheckInternet(0.3f, data));
        else
            StartCoroutine(CheckInternet(0.0f, data));
    }

    /// <summary>
    /// The countdown shown in the error popup; it is reset to 10 each time that popup opens.
    /// </summary>
    private ObscuredInt m_DelayCnt = 10;
    private ObscuredString m_DelayStr = string.Empty;
    /// <summary>
    /// Set when the retry button is pressed; a running DecreaseSecond sees it on its next step and
    /// stops.
    /// </summary>
    private ObscuredBool m_ClickBtn = false;
    /**
     * 10초간 대기
     * @method DecreaseSecond     
    */
    private IEnumerator DecreaseSecond(NetworkData data)
    {
        // Each call shows the current count, then either retries or waits one second, decrements
        // and restarts itself as a new coroutine. For example, from 10 the message shows 10, 9 …
        // 0, and at 0 the popup hides and CheckInternet runs again after 0.5 seconds.
        if (m_ClickBtn == false)
        {
            data.m_Popup._msg.text = CSingleton<StringManager>.Instance.Format(CSingleton<StringManager>.Instance.GetString("popup_msg_network"), (int)m_DelayCnt);


            if (m_DelayCnt <= 0)
            {
                //예외처리 Network 연결 실패시 
                data.m_Popup.Hide();
                StartCoroutine(CheckInternet(0.5f, data));
            }
            else
            {
                yield return StartCoroutine(CSingleton<DataManager>.Instance.WaitForRealSeconds(1f));
                m_DelayCnt--;
                StartCoroutine(DecreaseSecond(data));
            }
        }
    }
    private IEnumerator CheckInternet(ObscuredFloat dt, NetworkData data)
    {
        // The wait is 0.3 or 0 seconds on a first try, 0.5 after the countdown runs out, and 3.0
        // after a retry press.
        yield return StartCoroutine(CSingleton<DataManager>.Instance.WaitForRealSeconds(dt));
        // Only the device's reachability flag is checked here; a request that still fails is
        // handled in Response.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Passing a form to WWW makes the request a POST.
            WWW wwwURL = new WWW(CSingleton<StringManager>.Instance.Concat(string.Empty, data.m_Url), data.m_Form);

            StartCoroutine(Response(wwwURL, data));
        }
        else
        {
            if (LoadingSpinManager.Instance.m_IsActive)
                LoadingSpinManager.Instance.Hide();

            m_DelayCnt = 10;
            m_ClickBtn = false;
            // With a popup the user chooses: retry sets m_ClickBtn to stop the countdown and
            // checks again after 3 seconds, while exit or the X button quits the app.
            if (data.m_Popup != null)
            {
                data.m_Popup.SetWidget(572, 379);
                data.m_Popup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("str_network_err_retry"), CSingleton<StringManager>.Instance.GetString("popup_btn_exit"), string.Empty);
                data.m_Popup.Init(CPopup.TYPE.SELECT,
                                  CSingleton<StringManager>.Instance.GetString("popup_title_network_error"),
                                  string.Empty,
                                  () => { m_ClickBtn = true; data.m_Popup.Hide(); StartCoroutine(CheckInternet(3.0f, data)); },
                                  () => { data.m_Popup.Hide(); Application.Quit(); },
                                  null,
                                  () => { data.m_Popup.Hide(); Application.Quit(); });

                StartCoroutine(DecreaseSecond(data));
            }
            else
            {
                m_DataQueue.Dequeue();
                data.m_Callback(null);
            }
        }
    }
    private IEnumerator Response(WWW response, NetworkData data)
    {
        // Polls once per frame until the request completes.
        while (!response.isDone)
            yield return null;

        if (!response.isDone || !string.IsNullOrEmpty(response.error))
        {
            LoadingSpinManager.Instance.Hide();

            CLogManager.Log(string.Format("fail whale! \n{0}", response.error));

            m_DelayCnt = 10;
            m_ClickBtn = false;
            // With a popup, the retry-or-exit dialog from CheckInternet is shown, and this
            // response is disposed without dequeuing or calling the callback; a retry later builds
            // a new WWW from the same data.
            if (data.m_Popup != null)
            {
                data.m_Popup.SetWidget(572, 379);
                data.m_Popup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("str_network_err_retry"), CSingleton<StringManager>.Instance.GetString("popup_btn_exit"), string.Empty);
                data.m_Popup.Init(CPopup.TYPE.SELECT,
                                  CSingleton<StringManager>.Instance.GetString("popup_title_network_error"),
                                  string.Empty,
                                  () => { m_ClickBtn = true; data.m_Popup.Hide(); StartCoroutine(CheckInternet(3.0f, data)); },
                                  () => { data.m_Popup.Hide(); Application.Quit(); },
                                  null,
                                  () => { data.m_Popup.Hide(); Application.Quit(); });

                StartCoroutine(DecreaseSecond(data));
                response.Dispose();
                yield break;
            }
        }
        else
        {
            string str = response.text;
            str = str.Trim();
            CLogManager.Log("Response.args : " + str);
        }

        // Reached on success, and also on an error when no popup was given, so the callback may
        // receive a WWW whose error is set. The WWW is disposed right after the callback returns,
        // so the callback must read its text or bytes at once.
        if (m_DataQueue != null && m_DataQueue.Count > 0)
        {
            if (LoadingSpinManager.Instance.m_IsActive)
                LoadingSpinManager.Instance.Hide();

            m_DataQueue.Dequeue();
            data.m_Callback(response);
            response.Dispose();
        }
    }
}
