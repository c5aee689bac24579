/*
 * Invites friends, but only the first time in a session does it first show a popup that explains
 * the benefits. Later calls, or a missing prefab, invite at once. Nothing happens where friends
 * are unsupported.
 */
using UnityEngine;
using System;

public class InviteFriendsSimplePopup : IngamePopup
{
	public UIButton inviteButton;
	
	/// <summary>
	/// Static, so it persists across popup instances for the whole run of the game.
	/// </summary>
	private static bool shownBenefits = false;
	
	/// <summary>
	/// Showing goes through GuiBase's popup queue rather than happening immediately.
	/// </summary>
	public static void ShowPopup(Action onCloseAction = null)
	{
		GuiBase.AddPopupQueue(() => ShowPopupInternal(onCloseAction));
	}
	
	public static bool PopupExists()
	{
		return PrefabLibrary.PopupExists(typeof(InviteFriendsSimplePopup));
	}
	
	/// <summary>
	/// onClose is stored only when the popup is shown. The direct-invite and unsupported branches
	/// never invoke it.
	/// </summary>
	private static void ShowPopupInternal(Action onClose)
	{
		if (Friends.IsFriendsSupported())
		{
			if (!shownBenefits)
			{
				if (PopupExists())
				{
					InviteFriendsSimplePopup popup = PrefabLibrary.GetPreloadedPopup(typeof(InviteFriendsSimplePopup)) as InviteFriendsSimplePopup;
					popup.onClose = onClose;
					popup.Init();
					popup.StartAnimation();
					shownBenefits = true;
				}
				else
				{
					Debug.Log("InviteFriendsSimplePopup not found - just inviting!");
					Friends.InviteFriends();
				}
			}
			else
			{
				Debug.Log("Benifits already shown! Just inviting!");
				Friends.InviteFriends();
			}
		}
		else
		{
			Debug.Log("No friends supported yet for this partner");
		}
	}
	
	private void Init()
	{
		EventDelegate.Set(inviteButton.onClick, Friends.InviteFriends);
	}
}
