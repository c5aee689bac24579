/*
 * Handles a click on one gold pack by exchanging rubies for its gold and then closing the owning
 * popup. It opens the ruby shop when the exchange fails.
 */
using UnityEngine;

public class BuyGoldButton : MonoBehaviour
{
	private GoldPackConfig pack;
	private BuyGoldBigScreenNew parentPopup;
	
	public void SetPack(BuyGoldBigScreenNew buyGoldBigScreenNew, GoldPackConfig newPack)
	{
		parentPopup = buyGoldBigScreenNew;
		pack = newPack;
	}
	
	/// <summary>
	/// pack is null until SetPack runs after the entrance animation, so earlier clicks do nothing.
	/// </summary>
	private void OnClick()
	{
		if (pack != null)
		{
			BuyGoldForRubies(pack.Pack);
		}
	}
	
	private void BuyGoldForRubies(GoldPack goldKey)
	{
		bool exchanged = Integration.ConvertRubiesToGold(goldKey);
		if (exchanged)
		{
			// Without an onConvert callback, a confirmation of the gold amount is shown, and the
			// parent popup closes when that confirmation closes.
			if (parentPopup.onConvert == null)
			{
				SmallItemPopup.ShowPopup("gold-icon", string.Format(Localization.Get("GotGold"), RubySetup.GoldExchangeRatesDict[goldKey].Gold), parentPopup.Close);
			}
			else
			{
				parentPopup.onConvert();
				parentPopup.Close();
			}
		}
		else
		{
			BuyScreenNew.ShowPopup(null);
		}
	}
}
