using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A friend to pick in the friends popups: avatar, name and a checkbox, which takes the friend's
/// uid as its name. The checked state belongs to the friend shown: a new friend on a checked
/// button is reported checked, the one replaced unchecked.
/// </summary>
public class FriendButton : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite avatar;
	public UIToggle checkbox;
	internal FriendInfo friendInfo;
	internal int slotNumber;
	private Action<FriendInfo, bool> callback;

	public void SetFriendInfo(FriendInfo info, MonsterKind monsterKind, int width, int height)
	{
		Report(false);
		friendInfo = info;
		Report(true);
		NGUITools.SetActive(gameObject, info != null);
		if (info == null)
		{
			return;
		}
		checkbox.gameObject.name = info.uid;
		nameLabel.text = info.name;
		avatar.width = width;
		avatar.height = height;
		if (monsterKind != MonsterKind.None)
		{
			avatar.spriteName = monsterKind.ToString();
		}
	}

	private void Report(bool isChecked)
	{
		if (callback != null && friendInfo != null && checkbox.value)
		{
			callback(friendInfo, isChecked);
		}
	}

	/// <summary>
	/// Back to the state of a new button: checked.
	/// </summary>
	public void Reset()
	{
		checkbox.value = true;
	}

	public void CheckboxCallback(Action<FriendInfo, bool> callback)
	{
		this.callback = callback;
		checkbox.onChange.Add(new EventDelegate(() =>
		{
			if (friendInfo != null)
			{
				callback(friendInfo, checkbox.value);
			}
		}));
	}

	public void CheckboxCheck(List<FriendInfo> checkedFriends)
	{
		checkbox.value = checkedFriends.Contains(friendInfo);
	}
}
