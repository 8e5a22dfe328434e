/*
 * Shows a short result popup: each public method picks a sprite name and a localized line, and
 * Show puts them on the sprite and label and starts C_Show, which turns the effect on, waits 1.5
 * seconds of real time, turns it off and then runs the optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// "You got it" effect (on IdleGameManager.GetEffect): shows a picture and a line for a moment, then runs the caller's action.
public class GetEffect : MonoBehaviour
{
	public GameObject m_Effect;
	public UISprite m_Sprite;
	public UILabel m_Label;

	void Awake()
	{
		// Hidden from the start, so the effect is visible only while C_Show runs.
		m_Effect.SetActive(false);
	}

	void Show(string sprite, string text, Action done)
	{
		m_Sprite.spriteName = sprite;
		m_Label.text = text;
		StartCoroutine(C_Show(done));
	}

	IEnumerator C_Show(Action done)
	{
		m_Effect.SetActive(true);
		// Real time, so the doubled game speed or a zero time scale leaves the 1.5 seconds
		// unchanged.
		yield return new WaitForSecondsRealtime(1.5f);
		m_Effect.SetActive(false);
		if (done != null) done();
	}

	// kind: 0 enchant failed, 1 bought, 2 enchant succeeded, 3 set completed.
	public void AboutAccessory(Action done, ObscuredInt kind, string sprite, string name)
	{
		// kind indexes this array, so a value outside 0..3 throws before anything is shown.
		string[] keys = { "str_accessary_enchant_fail", "str_accessary_buy", "str_accessary_enchant_success", "str_accessary_set_complete" };
		Show(sprite, StringManager.Instance.Concat(name, "\n", StringManager.Instance.GetString(keys[kind])), done);
	}

	public void GetRelic(int relicNo)
	{
		Show("relic_" + relicNo, StringManager.Instance.GetString("str_relic" + relicNo + "_name"), null);
	}

	// idx counts from 1; rs 0 = the wheel gave nothing.
	public void RouletteReward(List<Roulette> list, ObscuredInt idx, ObscuredInt rs, Action done)
	{
		// idx is 1-based, so 1 reads list[0]; with rs 0 the slot's picture still shows and only
		// the text changes.
		Roulette r = list[idx - 1];
		Show(r.PATH, rs == 0 ? StringManager.Instance.GetString("str_roulette_nothing") : StringManager.Instance.GetString(r.NAME), done);
	}

	public void Effect_Sword(ObscuredString job, ObscuredInt lv, bool success)
	{
		Show(CSingleton<SwordDataManager>.Instance.Get_SpriteName(job, lv), StringManager.Instance.GetString(success ? "str_sword_success" : "str_sword_fail"), null);
	}

	public void GetMagicPowder(ObscuredInt cnt)
	{
		Show("powder", "+" + StringManager.Instance.AddComma(cnt), null);
	}

	public void GetIngredient()
	{
		Show("ingredient", StringManager.Instance.GetString("str_get_reward"), null);
	}
}
