/*
 * Builds a popup that picks up to maxItemCount friends at random, shows each in a checkbox button
 * laid out in a grid, and sends a gift request to those left checked. ShowPopup refreshes the
 * preloaded instance through UpdateFriendList, which first rebuilds the candidate pool in
 * ResetRandomFriends and then fills buttons by drawing from that pool without repeats.
 * checkedFriends is shared: the button callbacks add and remove entries, and the send button reads
 * it when clicked. Buttons are created once and reused on later refreshes, or taken from the
 * panel's existing children when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class AskMassGiftPopup : IngamePopup
{
    public int spacing = 144;
    public int spacingY = 190;
    public int paddingX = -144;
    public int paddingY = 90;
    public FriendButton extistingFriendButtonPrefab;
    public GameObject existingFriendsPanel;
    public int maxItemCount = 6;
    public UIButton sendGiftsButton;
    /// <summary>
    /// Candidate pool keyed by uid; GetRandomFriend removes each pick, so one refresh never shows
    /// the same friend twice.
    /// </summary>
    private DictionaryFixed<string, FriendInfo> availableRandomFriends = new DictionaryFixed<string, FriendInfo>();
    private List<FriendInfo> checkedFriends = new List<FriendInfo>();
    private List<FriendButton> friendButtonsList = new List<FriendButton>();
    /// <summary>
    /// How many buttons the current pool can fill, capped at maxItemCount; ShowPopup reads it to
    /// decide whether to animate.
    /// </summary>
    private int totalFriendsFound = 6;

    public static void ShowPopup()
    {
        AskMassGiftPopup askMassGiftPopup = PrefabLibrary.GetPreloadedPopup(typeof(AskMassGiftPopup)) as AskMassGiftPopup;
        askMassGiftPopup.UpdateFriendList();
        // Without friends the invite popup has taken its place, and this one stays hidden.
        if (askMassGiftPopup.totalFriendsFound > 0)
        {
            askMassGiftPopup.StartAnimation();
        }
        else
        {
            NGUITools.SetActive(askMassGiftPopup.gameObject, false);
        }
    }

    protected override void ManualStart()
    {
        // The handler reads checkedFriends when clicked, not when wired, so it sees the list that
        // UpdateFriendList reassigns on later refreshes.
        EventDelegate.Set(this.sendGiftsButton.onClick, delegate
        {
            AskMassGiftPopup.RequestGifts(this.checkedFriends, this.Close);
        });
    }

    public static void RequestGifts(List<FriendInfo> checkedFriends, Action close)
    {
        // With nothing checked the popup stays open, because the hint prompt gets no close
        // callback.
        if (checkedFriends.Count > 0)
        {
            Friends.GiveGiftRequest(checkedFriends, GiftType.GIFT, string.Empty);
            // The confirm text is formatted with the number of friends asked, and the popup closes
            // only after that confirm is dismissed.
            ConfirmPopup.ShowPopup(string.Format(Localization.Get("GiftRequestWasSent"), checkedFriends.Count), close);
        }
        else
        {
            ConfirmPopup.ShowPopup(Localization.Get("PickFriend"), null);
        }
    }

    internal void UpdateFriendList()
    {
        // The pool must be rebuilt first, since every branch below draws from it.
        this.ResetRandomFriends();
        if (this.friendButtonsList != null && this.friendButtonsList.Count > 0)
        {
            Debug.Log("friend list not empty!");
            foreach (FriendButton friendButton in this.friendButtonsList)
            {
                // Once the pool runs out, GetRandomFriend returns null and the button gets no
                // friend.
                friendButton.SetFriendInfo(this.GetRandomFriend(), MonsterKind.None, 100, 100);
                friendButton.Reset();
            }
            // Every reused button is checked again, so the friends it shows are the ones asked.
            this.checkedFriends = this.friendButtonsList.Where(button => button.friendInfo != null).Select(button => button.friendInfo).ToList();
        }
        else
        {
            if (this.existingFriendsPanel.transform.childCount > 0)
            {
                Debug.Log("Children found, but list is empty");
                // Buttons taken from the panel are laid out in the order GetComponentsInChildren
                // returns them, from slot 0 upward.
                int slot = 0;
                FriendButton[] childButtons = this.existingFriendsPanel.GetComponentsInChildren<FriendButton>();
                for (int i = 0; i < childButtons.Length; i++)
                {
                    FriendButton friendButton = childButtons[i];
                    this.SetPosition(friendButton, slot);
                    this.friendButtonsList.Add(friendButton);
                    friendButton.Reset();
                    friendButton.SetFriendInfo(this.GetRandomFriend(), MonsterKind.None, 100, 100);
                    slot++;
                }
            }
            else
            {
                this.AddFriendButtons();
            }
        }
    }

    private FriendInfo GetRandomFriend()
    {
        if (this.availableRandomFriends.Count == 0)
        {
            Debug.Log("Available friends count = 0");
            return null;
        }
        // Picks by index into a snapshot of the values, then removes by uid. Example: with 4 left
        // and index 2, the third value is returned and 3 remain.
        int index = UnityEngine.Random.Range(0, this.availableRandomFriends.Count);
        List<FriendInfo> friends = new List<FriendInfo>(this.availableRandomFriends.Values);
        FriendInfo friendInfo = friends[index];
        this.availableRandomFriends.Remove(friendInfo.uid);
        return friendInfo;
    }

    private void ResetRandomFriends()
    {
        this.availableRandomFriends.Clear();
        this.totalFriendsFound = 0;
        foreach (FriendInfo friend in Friends.GetFriends())
        {
            if (friend.online)
            {
                this.availableRandomFriends[friend.uid] = friend;
            }
        }
        // Offline friends are added only when fewer than 6 are online and some are offline; then
        // all of them join the pool, not just enough to reach 6. Example: 2 online and 10 offline
        // give a pool of 12, capped to 6 below.
        if (this.availableRandomFriends.Count < 6 && this.availableRandomFriends.Count < Friends.GetFriends().Count)
        {
            foreach (FriendInfo offlineFriend in from friendInfo in Friends.GetFriends()
                                            where !friendInfo.online
                                            select friendInfo)
            {
                this.availableRandomFriends[offlineFriend.uid] = offlineFriend;
            }
        }
        if (this.availableRandomFriends.Count == 0)
        {
            GiftNotSentInvitePopup.ShowPopup(this.Close);
            Debug.Log("No friends found to ask lives!!");
        }
        // Example: maxItemCount 6 with a pool of 4 gives 4.
        this.totalFriendsFound = Math.Min(this.maxItemCount, this.availableRandomFriends.Count);
        if (this.totalFriendsFound == 0)
        {
            this.Close();
        }
    }

    private void AddFriendButtons()
    {
        this.friendButtonsList = new List<FriendButton>();
        // Runs maxItemCount times, but AddFriendButton skips a slot once the pool is empty, so 3
        // friends give 3 buttons.
        for (int i = 0; i < this.maxItemCount; i++)
        {
            this.AddFriendButton(i);
        }
    }

    private void CheckboxCallback(FriendInfo friendInfo, bool Checked)
    {
        if (Checked)
        {
            // Checking a friend already in the list changes nothing; unchecking one not in it is
            // also harmless, as List.Remove just returns false.
            if (!this.checkedFriends.Contains(friendInfo))
            {
                this.checkedFriends.Add(friendInfo);
                return;
            }
        }
        else
        {
            this.checkedFriends.Remove(friendInfo);
        }
    }

    private GameObject GetFriendPickPrefab()
    {
        // A button prefab set on the popup takes precedence over the shared one from GuiSettings.
        if (this.extistingFriendButtonPrefab != null)
        {
            return this.extistingFriendButtonPrefab.gameObject;
        }
        return GuiSettings.GetFriendPickPrefab();
    }

    private void AddFriendButton(int slot)
    {
        if (this.GetFriendPickPrefab() == null)
        {
            Debug.LogError("Friend prefab is null!");
            return;
        }
        FriendInfo randomFriend = this.GetRandomFriend();
        if (randomFriend != null)
        {
            FriendButton friendButton = NGUITools.AddChild(this.existingFriendsPanel, this.GetFriendPickPrefab()).GetComponent<FriendButton>();
            this.SetPosition(friendButton, slot);
            friendButton.CheckboxCallback(this.CheckboxCallback);
            friendButton.SetFriendInfo(randomFriend, MonsterKind.None, 100, 100);
            // New buttons start checked: the friend is added to checkedFriends before the button
            // receives that list.
            this.CheckboxCallback(friendButton.friendInfo, true);
            friendButton.CheckboxCheck(this.checkedFriends);
            this.friendButtonsList.Add(friendButton);
            return;
        }
        Debug.LogError("Trying to add null friend to position: " + slot);
    }

    private void SetPosition(FriendButton friend, int slot)
    {
        // Half of maxItemCount per row, so 6 items make two rows of 3; 0 or 1 items would give 0
        // and fall back to 3 per row.
        int perRow = this.maxItemCount / 2;
        if (perRow == 0)
        {
            perRow = 3;
        }
        // Column is slot % perRow and row is slot / perRow. Example with the defaults: slot 4 is
        // column 1, row 1, so x = -144 + 144 = 0 and y = 90 - 190 = -100.
        friend.transform.localPosition = new Vector3(this.paddingX + slot % perRow * this.spacing, this.paddingY - slot / perRow * this.spacingY, -1f);
        friend.slotNumber = slot;
    }

    public void SetFriends()
    {
    }
}
