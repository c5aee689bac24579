/*
 * Shows a grid of gold packs that can be bought with rubies, one BuyGoldButton per entry of
 * RubySetup.GoldExchangeRates. ManualStart fills each button's labels and hides it. ShowPopup
 * fades the buttons to zero and starts the popup animation. After that animation the buttons slide
 * and fade in one after another, and only when the last tween ends does AddActions give each
 * button its pack. Because of that order, BuyGoldButton ignores clicks until the entrance
 * animation has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyGoldBigScreenNew : IngamePopup
{
	public List<BuyGoldButton> buyGold;
	public GameObject animButton;
	
	public Action onConvert;
	
	private float delay = 0.1f;
	private float animTime = 0.3f;
	private UITweener.Method moveMethod = UITweener.Method.EaseOut;
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(BuyGoldBigScreenNew));
	}
	
	public static void ShowPopup(Action onClose = null, Action onConvert = null)
	{
		if (PopupExists())
		{
			BuyGoldBigScreenNew popup = PrefabLibrary.GetPreloadedPopup(typeof(BuyGoldBigScreenNew)) as BuyGoldBigScreenNew;
			popup.Prepare();
			popup.StartAnimation();
			
			popup.onClose = onClose;
			popup.onConvert = onConvert;
		}
		else
		{
			Debug.Log("BuyGoldBigScreenNew not found!");
		}
	}
	
	/// <summary>
	/// Packs and buttons are paired by position, so buyGold must hold at least as many buttons as
	/// there are packs. Buttons left without a pack keep their prefab text.
	/// </summary>
	protected override void ManualStart()
	{
		int index = 0;
		foreach (GoldPackConfig pack in RubySetup.GoldExchangeRates)
		{
			BuyGoldButton buyButton = buyGold[index];
			NGUITools.SetActive(buyButton.gameObject, false);
			UILabel goldLabel = buyButton.transform.FindChild("Money").GetComponent<UILabel>();
			goldLabel.text = pack.Gold + " [gold]";
		
			int bonus = pack.GetBonusGold();
			// The bonus label is written only for a positive bonus, so a pack with no bonus keeps
			// whatever text the prefab holds.
			if (bonus > 0)
			{
				buyButton.transform.FindChild("BonusButton").FindChild("BonusLabel").GetComponent<UILabel>().text = "+" + bonus + " [gold]";
			}
			
			buyButton.transform.FindChild("PriceButton").FindChild("ButtonLabel").GetComponent<UILabel>().text = "" + pack.Ruby + " [ruby]";
			
			index++;
		}
		
		// True while playing or in a built player, so editor-time setup outside Play mode never
		// wires tweens or click handlers.
		if (Application.isPlaying || !Application.isEditor)
		{
			UIEventListener.Get(animButton).onClick = (g) => {
				InitButtons();
			};
		}
	}
	
	protected override void AfterStartAnimation()
	{
		InitButtons();
	}
	
	protected override void BeforeClose()
	{
		foreach (var item in buyGold)
		{
			panels.Add(item.GetComponent<UIPanel>());
		}
	}
	
	/// <summary>
	/// Each button moves from (0,0,-10) to its current local position while its alpha goes from 0
	/// to 1 over animTime, and its delay is its index times delay. For example, the third button
	/// (index 2) starts at 0.2 s and finishes at 0.5 s.
	/// </summary>
	private void InitButtons()
	{
		if (Application.isPlaying || !Application.isEditor)
		{
			TweenAlpha tweenLast = null;
			int index = 0;
			foreach (var item in buyGold)
			{
				item.GetComponent<UIPanel>().alpha = 0;
				NGUITools.SetActive(item.gameObject, true);
				TweenPosition t = TweenPosition.Begin(item.gameObject, animTime, item.transform.localPosition);
				t.from = new Vector3(0, 0, -10);
				t.method = moveMethod;
				t.delay = delay * index;
				TweenAlpha tAlpha = TweenAlpha.Begin(item.gameObject, animTime, 1);
				tAlpha.from = 0;
				tAlpha.delay = delay * index;
				tweenLast = tAlpha;
				index++;
			}
			
			// The handler is added as one-shot and only to the last, most delayed tween, so
			// AddActions runs once, after every button has finished animating. With no buttons, no
			// packs are ever assigned.
			if (tweenLast != null)
			{
				EventDelegate.Set(tweenLast.onFinished, () => {
					AddActions();
				}, true);
			}
		}
	}
	
	private void AddActions()
	{
		int index = 0;
		foreach (GoldPackConfig pack in RubySetup.GoldExchangeRates)
		{
			buyGold[index].SetPack(this, pack);
			index++;
		}
	}
	
	/// <summary>
	/// Hides the buttons before StartAnimation so they do not show until InitButtons fades them in.
	/// </summary>
	private void Prepare()
	{
		foreach (var item in buyGold)
		{
			item.GetComponent<UIPanel>().alpha = 0;
		}
	}
}
