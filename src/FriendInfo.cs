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
	/// The campaign progress the network gave with the person, "-" for one who does not play yet.
	/// </summary>
	private string progress;
	private FriendInfoResponse response;

	public FriendInfo(string uid, string fullName, bool online, string progress)
	{
		this.uid = uid;
		int space = (fullName + " ").IndexOf(' ');
		name = fullName.Substring(0, space);
		lastName = fullName.Substring(Math.Min(space + 1, fullName.Length));
		this.online = online;
		this.progress = progress;
	}

	/// <summary>
	/// A friend who does not play the game yet.
	/// </summary>
	internal bool invitable
	{
		get { return progress == "-"; }
	}

	public string GetFullName()
	{
		return (name + " " + lastName).Trim();
	}

	/// <summary>
	/// The friend's campaign progress, as the network gave it with the friend; cached false asks again.
	/// </summary>
	public void GetAdditionalData(Action<FriendInfoResponse, FriendInfo> callback, bool cached = true, bool log = false)
	{
		if (!cached)
		{
			SocialNetwork.Person person = SocialNetwork.People().Find(p => p.uid == uid);
			progress = person == null ? null : person.progress;
			response = null;
		}
		if (response == null && progress != null)
		{
			response = new FriendInfoResponse(progress);
		}
		if (log)
		{
			Debug.Log("Friend data of " + uid + ": " + response);
		}
		callback(response, this);
	}
}
