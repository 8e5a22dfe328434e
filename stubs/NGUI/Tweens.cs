// Stand-in for NGUI's tweens (UITweener, TweenAlpha): the factor runs from 0 to 1 over duration in unscaled time; onFinished runs at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays once, linearly and always in unscaled time; NGUI's tweener also has loop and ping-pong
/// styles, an animation curve and a scaled-time option.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f, delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mWait;
	int mDir = 1;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); OnUpdate(mFactor); } }

	protected abstract void OnUpdate(float factor);

	public void Play(bool forward) { mDir = forward ? 1 : -1; mWait = delay; enabled = true; }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void ResetToBeginning() { tweenFactor = mDir > 0 ? 0f : 1f; }

	void Update()
	{
		if ((mWait -= Time.unscaledDeltaTime) > 0f) return;
		tweenFactor = mFactor + (duration > 0f ? mDir * Time.unscaledDeltaTime / duration : mDir);
		if (mDir > 0 ? mFactor >= 1f : mFactor <= 0f) { enabled = false; EventDelegate.Execute(onFinished); }
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value { get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; } set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; } }

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = go.GetComponent<TweenAlpha>();
		if (t == null) t = go.AddComponent<TweenAlpha>();
		t.from = t.value; t.to = alpha; t.duration = duration;
		t.PlayForward(); t.ResetToBeginning();
		return t;
	}
}
