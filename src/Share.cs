using Services;

/// <summary>
/// Posts to the player's wall through the game server, for a player logged in to the network.
/// A post not started by a click (automatic) has its window blocked, as a browser does, and waits
/// for the player's click in PopupBlockedPopup.
/// </summary>
public static class Share
{
	public static bool CanShare()
	{
		return Friends.IsFriendsSupported();
	}

	public static bool AutoShare()
	{
		return CanShare() && GlobalSetup.GetBool("autoShare");
	}

	/// <summary>
	/// Shows the share button of the network the player logged in with (the plain one when that
	/// network has none) and hides the others.
	/// </summary>
	public static void ChooseShareButton(EventDelegate.Callback share, UIButton shareButton, UIButton facebookButton, UIButton okButton, UIButton googleButton)
	{
		string network = SocialNetwork.Network();
		UIButton chosen = network == "facebook" ? facebookButton : network == "google" ? googleButton : null;
		if (chosen == null && CanShare())
		{
			chosen = shareButton;
		}
		foreach (UIButton button in new UIButton[] { shareButton, facebookButton, okButton, googleButton })
		{
			if (button != null)
			{
				NGUITools.SetActive(button.gameObject, button == chosen);
			}
		}
		if (chosen != null)
		{
			EventDelegate.Set(chosen.onClick, share);
		}
	}

	public static void ShareWin(int stars, DifficultyLevel difficulty, bool automatic = false)
	{
		Post(string.Format(Localization.Get("ShareWinText"), The.level.IndexTotal, stars), automatic);
	}

	public static void ShareBonus(BonusResponse bonus, bool automatic)
	{
		Post(string.Format(Localization.Get("ShareBonusText"), bonus.day + 1), automatic);
	}

	private static void Post(string text, bool automatic)
	{
		if (automatic)
		{
			PopupBlockedPopup.ShowPopup(() => Post(text, false));
			return;
		}
		WaitingForSharePopup.ShowPopup();
		UIUtils.SetTimeout(() =>
		{
			GameServer.Send("SHARE " + text);
			WaitingForSharePopup.CloseShareInfoPopup();
		}, 1000, "Share");
	}
}
