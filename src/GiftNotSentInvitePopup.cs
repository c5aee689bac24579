using System;

/// <summary>
/// Tells that no friend could be asked for a gift and offers to invite some.
/// </summary>
public class GiftNotSentInvitePopup : IngamePopup
{
	public static void ShowPopup(Action onClose)
	{
		GiftNotSentInvitePopup popup = PrefabLibrary.GetPreloadedPopup(typeof(GiftNotSentInvitePopup)) as GiftNotSentInvitePopup;
		popup.onClose = onClose;
		popup.StartAnimation();
	}

	public void Invite()
	{
		Close();
		Friends.InviteFriends();
	}
}
