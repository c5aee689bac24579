/*
 * Lets the player choose which friends to invite from a scrollable grid and passes the chosen list
 * to a callback. ShowPopup creates one FriendButton per friend and then animates. Every friend
 * starts checked, and checkbox changes keep checkedFriends up to date. The send button hands
 * checkedFriends to inviteAction and closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InviteFriendsPopup : IngamePopup
{
	public FriendButton extistingFriendButtonPrefab;
	
	public GameObject existingFriendsPanel;

	public UIButton sendGiftsButton;
	public UIScrollView scrollView;
	private List<FriendInfo> friendList = new List<FriendInfo>();
	private List<FriendInfo> checkedFriends = new List<FriendInfo>();
		
	private List<FriendButton> friendButtonsList = new List<FriendButton>();
	
	public Action<List<FriendInfo>> inviteAction;
	private int spacing = 144;
	private int spacingY = 190;
	private int paddingX = -144;
	private int paddingY = 90;
	
	public static void ShowPopup(List<FriendInfo> friendsToInvite, Action<List<FriendInfo>> action)
	{
		InviteFriendsPopup popup = PrefabLibrary.GetPreloadedPopup(typeof(InviteFriendsPopup)) as InviteFriendsPopup;;
		popup.SetFriends(friendsToInvite);
		popup.inviteAction = action;
		
		popup.StartAnimation();
	}
	
	protected override void ManualStart()
	{
		EventDelegate.Set(sendGiftsButton.onClick, SendInvitation);
	}
	
	private void SendInvitation()
	{
		if (inviteAction != null)
		{
			inviteAction(checkedFriends);
		}
		Close();
	}
	
	internal void SetFriends(List<FriendInfo> newfriendList)
	{
		friendList = newfriendList;
		
		friendButtonsList = new List<FriendButton>();
		int i = 0;
		foreach (FriendInfo friend in friendList)
		{
			AddFriendButton(i, friend);
			++i;
		}
	}
	
	/// <summary>
	/// Checking a friend twice adds it only once. Unchecking removes it if present.
	/// </summary>
	private void CheckboxCallback(FriendInfo friendInfo, bool Checked)
	{
		if (Checked)
		{
			if (!checkedFriends.Contains(friendInfo))
			{
				checkedFriends.Add(friendInfo);
			}
		}
		else
		{
			checkedFriends.Remove(friendInfo);
		}
	}
	
	/// <summary>
	/// The friend is marked checked first, and CheckboxCheck then syncs the checkbox with
	/// checkedFriends, so every new button appears selected. The added UIDragScrollView lets a drag
	/// that starts on a button scroll the list.
	/// </summary>
	private void AddFriendButton(int slot, FriendInfo friendInfo)
	{
		FriendButton friendButton = NGUITools.AddChild(existingFriendsPanel, extistingFriendButtonPrefab.gameObject).GetComponent<FriendButton>();
		SetPosition(friendButton, slot);
		friendButton.CheckboxCallback(CheckboxCallback);
		friendButton.SetFriendInfo(friendInfo, MonsterKind.None, 100, 100);
		CheckboxCallback(friendButton.friendInfo, true);
		
		friendButton.CheckboxCheck(checkedFriends);
		
		UIDragScrollView dragScrollView = friendButton.gameObject.AddComponent<UIDragScrollView>();
		dragScrollView.scrollView = scrollView;
	
		friendButtonsList.Add(friendButton);
	}
	
	/// <summary>
	/// Slots fill rows of three: column = slot % 3 and row = slot / 3. For example, slot 4 is
	/// column 1, row 1, giving x = -144 + 144 = 0 and y = 90 - 190 = -100. Columns sit at -144, 0
	/// and 144.
	/// </summary>
	private void SetPosition(FriendButton friend, int slot)
	{
		friend.transform.localPosition = new Vector3(paddingX + (slot % 3) * (spacing), paddingY - (slot / 3) * spacingY, -1);
		friend.slotNumber = slot;
	}
}
