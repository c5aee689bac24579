using System.Collections.Generic;
using System.Linq;
using Services;

/// <summary>
/// The player's friends on the social network: those who play the game are friends, the others
/// can be invited. Nothing is known before the login.
/// </summary>
public static class Friends
{
	public static bool IsFriendsSupported()
	{
		return SocialNetwork.Network() != null && SocialNetwork.People().Count > 0;
	}

	private static List<FriendInfo> GetPeople()
	{
		if (!IsFriendsSupported())
		{
			return new List<FriendInfo>();
		}
		return SocialNetwork.People().Select(person => new FriendInfo(person.uid, person.name, person.online, person.progress)).ToList();
	}

	public static FriendInfo GetMyInfo()
	{
		return GetPeople().FirstOrDefault();
	}

	public static List<FriendInfo> GetFriends()
	{
		return GetPeople().Skip(1).Where(friend => !friend.invitable).ToList();
	}

	public static int GetFriendsCount()
	{
		return GetFriends().Count;
	}

	/// <summary>
	/// Asks for the login first when needed.
	/// </summary>
	public static void InviteFriends()
	{
		if (Auth.CanLogin())
		{
			LoginPopup.ShowPopup(InviteFriends);
			return;
		}
		InviteFriendsPopup.ShowPopup(GetPeople().Where(friend => friend.invitable).ToList(), invited => Send("INVITE", invited));
	}

	public static void GiveGiftRequest(List<FriendInfo> friends, GiftType giftType, string message)
	{
		Send(giftType + " " + message, friends);
	}

	private static void Send(string what, List<FriendInfo> friends)
	{
		if (friends.Count > 0)
		{
			GameServer.Send(what.Trim() + " " + string.Join(",", friends.Select(friend => friend.uid).ToArray()));
		}
	}
}
