using System;
using Services;
using UnityEngine;

/// <summary>
/// A person of the social network: the player or a friend.
/// </summary>
public class FriendInfo
{
	public string uid;
	public string name;
	public string lastName;
	public bool online;
	/// <summary>
	/// A friend who does not play the game yet.
	/// </summary>
	internal bool invitable;
	private FriendInfoResponse response;

	public FriendInfo(string uid, string fullName, bool online, bool invitable)
	{
		this.uid = uid;
		int space = (fullName + " ").IndexOf(' ');
		name = fullName.Substring(0, space);
		lastName = fullName.Substring(Math.Min(space + 1, fullName.Length));
		this.online = online;
		this.invitable = invitable;
	}

	public string GetFullName()
	{
		return (name + " " + lastName).Trim();
	}

	/// <summary>
	/// The friend's campaign progress from the network; cached false asks again.
	/// </summary>
	public void GetAdditionalData(Action<FriendInfoResponse, FriendInfo> callback, bool cached = true, bool log = false)
	{
		if (response == null || !cached)
		{
			SocialNetwork.Person person = SocialNetwork.People().Find(p => p.uid == uid);
			response = person == null ? null : new FriendInfoResponse(person.progress);
		}
		if (log)
		{
			Debug.Log("Friend data of " + uid + ": " + response);
		}
		callback(response, this);
	}
}
