/*
 * Bridges TGSDK reward ads to a callback: Start registers the SDK event handlers, ShowADS stores a
 * callback and shows the ad if one is available, and OnAdClose runs the stored callback once. The
 * static Instance is whichever RewardADS last ran Awake.
 */
using System;
using UnityEngine;

public class RewardADS : MonoBehaviour
{
	private static RewardADS m_Instance = null;
	private System.Action    m_Action   = null;

	public static RewardADS Instance { get { return m_Instance; } }

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		Together.TGSDK.AdShowSuccessCallback = OnAdShowSuccess;
		Together.TGSDK.AdShowFailedCallback = OnAdShowFailed;
		Together.TGSDK.AdCompleteCallback = OnAdComplete;
		Together.TGSDK.AdCloseCallback = OnAdClose;
		Together.TGSDK.AdClickCallback = OnAdClick;
		Together.TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;
		Together.TGSDK.AdRewardFailedCallback = OnAdRewardFailed;
	}

	/// <summary>
	/// A null callback keeps any previously stored one; when CouldShowAd is false no ad is shown
	/// and the callback stays stored.
	/// </summary>
	public void ShowADS(System.Action callback = null)
	{
		if (callback != null)
		{
			m_Action = callback;
		}
		
		if (Together.TGSDK.CouldShowAd("YOUR_TGSDK_SCENE_ID"))
		{
			Together.TGSDK.ShowAd("YOUR_TGSDK_SCENE_ID");
		}
	}

	public void OnAdShowSuccess(string ret)
	{
		CLogManager.Log("OnAdShowSuccess ==>> " + ret);
	}

	public void OnAdShowFailed(string error)
	{
		CLogManager.Log("OnAdShowFailed ==>> " + error);
		m_Action = null;
	}

	public void OnAdComplete(string ret)
	{
		CLogManager.Log("OnAdComplete ==>> " + ret);
	}

	public void OnAdClose(string ret)
	{
		CLogManager.Log("OnAdClose ==>> " + ret);
		// Clearing before invoking means the callback runs once per close, and it runs on close
		// whether or not a reward event arrived.
		System.Action action = m_Action;
		m_Action = null;
		if (action != null)
			action();
	}

	public void OnAdClick(string ret)
	{
		CLogManager.Log("OnAdClick ==>> " + ret);
	}

	public void OnAdRewardSuccess(string ret)
	{
		CLogManager.Log("OnAdRewardSuccess ==>> " + ret);
	}

	public void OnAdRewardFailed(string error)
	{
		CLogManager.Log("OnAdRewardFailed ==>> " + error);
	}
}
