using System;
using System.Collections.Generic;
using System.Linq;
using Services;

public static class Integration
{
	/// <summary>
	/// The payment service has its prices from the settings. Then, once the save is loaded, a
	/// logged-in player's progress is ready, and the game server is asked for the bonuses due; they
	/// go into the wallet and are shown.
	/// </summary>
	public static void Init()
	{
		if (Payments.PaymentServiceExists() && IntegrationCallbacks.OnPaymentSystemInit != null)
		{
			IntegrationCallbacks.OnPaymentSystemInit();
		}
		UIUtils.SetTimeout(() =>
		{
			if (The.progress != null && SocialNetwork.Network() != null && IntegrationCallbacks.OnProgressReady != null)
			{
				IntegrationCallbacks.OnProgressReady();
			}
			List<BonusResponse> bonuses = new List<BonusResponse>();
			foreach (GameServer.Bonus bonus in GameServer.TakeBonuses())
			{
				Wealth.Add((WealthType)Enum.Parse(typeof(WealthType), bonus.kind), bonus.amount);
				bonuses.Add(new BonusResponse { rewardType = (RewardType)Enum.Parse(typeof(RewardType), bonus.kind), amount = bonus.amount, name = bonus.name, day = bonus.day });
			}
			if (bonuses.Any(bonus => bonus.rewardType == RewardType.RUBIES) && IntegrationCallbacks.OnRubiesChanged != null)
			{
				IntegrationCallbacks.OnRubiesChanged();
			}
			if (bonuses.Count > 0 && IntegrationCallbacks.ShowGiftsAndBonusesPopup != null)
			{
				IntegrationCallbacks.ShowGiftsAndBonusesPopup(bonuses);
			}
		}, 500, "GameServerBonuses");
	}

	/// <summary>
	/// The network's leaderboards are there for a player logged in with google.
	/// </summary>
	public static bool EnabledLeaderboards()
	{
		return SocialNetwork.Network() == "google";
	}

	public static void ShowLeaderboard(Campaign campaign, int levelIndex)
	{
		BigConfirmPopup.ShowPopup(string.Format(Localization.Get("LeaderboardTitle"), new CampaignLevelIndex(campaign, levelIndex).GetTotalIndex()) + "\n" + FriendsScores.GetScoresText(campaign, levelIndex));
	}

	public static bool ConvertRubies(int rubies)
	{
		return Exchange(rubies, WealthType.GOLD, rubies * RubySetup.RubiesToGoldRatio);
	}

	public static bool ConvertRubiesToGold(GoldPack pack)
	{
		GoldPackConfig config = RubySetup.GoldExchangeRatesDict[pack];
		return Exchange(config.Ruby, WealthType.GOLD, config.Gold);
	}

	public static bool ConvertRubiesToStars(int rubies)
	{
		return Exchange(rubies, WealthType.STARS, rubies / RubySetup.StarToRubyRatio);
	}

	public static bool ConvertRubiestoStarsWithBonus(int stars)
	{
		return Exchange(RubySetup.StarsExchangeRates.First(rate => rate.Key == stars).Value, WealthType.STARS, stars);
	}

	private static bool Exchange(int rubies, WealthType wealthType, int amount)
	{
		if (!Wealth.Consume(WealthType.RUBIES, rubies, TransactionType.ConvertRubies))
		{
			return false;
		}
		Wealth.Add(wealthType, amount);
		return true;
	}
}
