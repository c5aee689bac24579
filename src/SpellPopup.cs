using System;

/// <summary>
/// One booster's row (BuySpellButton): the count owned, buying a pack and casting it.
/// </summary>
public class SpellPopup : IngamePopup
{
	public BuySpellButton spellButton;

	public static void ShowPopup(SpellKind spellKind, Action onClose = null, bool instantCast = false, bool showHeader = false, bool afterBuy = false)
	{
		SpellPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(SpellPopup)) as SpellPopup;
		popup.onClose = onClose;
		popup.spellButton.InitButton(spellKind, popup.Close);
		popup.StartAnimation();
	}
}
