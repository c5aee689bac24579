using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Popup that shows up to maxItemCount random friends, all pre-checked, and sends them gift
/// requests.
/// </summary>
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
    private DictionaryFixed<string, FriendInfo> availableRandomFriends = new DictionaryFixed<string, FriendInfo>();
    private List<FriendInfo> checkedFriends = new List<FriendInfo>();
    private List<FriendButton> friendButtonsList = new List<FriendButton>();
    private int totalFriendsFound = 6;

    public static void ShowPopup()
    {
        AskMassGiftPopup askMassGiftPopup = PrefabLibrary.GetPreloadedPopup(typeof(AskMassGiftPopup)) as AskMassGiftPopup;
        // The friend list is filled before the popup animates in.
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
        EventDelegate.Set(this.sendGiftsButton.onClick, delegate
        {
            // The checked list is read at click time, so later checkbox changes are included.
            AskMassGiftPopup.RequestGifts(this.checkedFriends, new Action(this.Close));
        });
    }

    public static void RequestGifts(List<FriendInfo> checkedFriends, Action close)
    {
        // An empty selection only prompts the player and leaves the popup open.
        if (checkedFriends.Count > 0)
        {
            Friends.GiveGiftRequest(checkedFriends, GiftType.GIFT, string.Empty);
            ConfirmPopup.ShowPopup(string.Format(Localization.Get("GiftRequestWasSent"), checkedFriends.Count), close);
        }
        else
        {
            ConfirmPopup.ShowPopup(Localization.Get("PickFriend"), null);
        }
    }

    internal void UpdateFriendList()
    {
        this.ResetRandomFriends();
        // Three paths: reuse buttons already tracked, adopt buttons already under the panel, or
        // create new ones.
        if (this.friendButtonsList != null && this.friendButtonsList.Count > 0)
        {
            Debug.Log("friend list not empty!");
            foreach (FriendButton current in this.friendButtonsList)
            {
                // Each button draws a different friend. Once the pool runs out, GetRandomFriend
                // returns null.
                current.SetFriendInfo(this.GetRandomFriend(), MonsterKind.None, 100, 100);
                current.Reset();
            }
            // Every reused button is checked again, so the friends it shows are the ones asked.
            this.checkedFriends = this.friendButtonsList.Where(button => button.friendInfo != null).Select(button => button.friendInfo).ToList();
        }
        else
        {
            if (this.existingFriendsPanel.transform.childCount > 0)
            {
                Debug.Log("Children found, but list is empty");
                int num = 0;
                FriendButton[] componentsInChildren = this.existingFriendsPanel.GetComponentsInChildren<FriendButton>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    FriendButton friendButton = componentsInChildren[i];
                    this.SetPosition(friendButton, num);
                    this.friendButtonsList.Add(friendButton);
                    friendButton.Reset();
                    friendButton.SetFriendInfo(this.GetRandomFriend(), MonsterKind.None, 100, 100);
                    num++;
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
        int index = UnityEngine.Random.Range(0, this.availableRandomFriends.Count);
        // The drawn friend is removed by uid, so no friend is drawn twice until the next reset.
        List<FriendInfo> list = new List<FriendInfo>(this.availableRandomFriends.Values);
        FriendInfo friendInfo = list[index];
        this.availableRandomFriends.Remove(friendInfo.uid);
        return friendInfo;
    }

    private void ResetRandomFriends()
    {
        this.availableRandomFriends.Clear();
        this.totalFriendsFound = 0;
        using (List<FriendInfo>.Enumerator enumerator = Friends.GetFriends().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                FriendInfo current = enumerator.Current;
                if (current.online)
                {
                    this.availableRandomFriends[current.uid] = current;
                }
            }
        }
        // Online friends come first. Offline friends are added only when fewer than 6 are online,
        // and then all of them: 4 online of 10 puts all 10 in the pool.
        if (this.availableRandomFriends.Count < 6 && this.availableRandomFriends.Count < Friends.GetFriends().Count)
        {
            foreach (FriendInfo current2 in from friendInfo in Friends.GetFriends()
                                            where !friendInfo.online
                                            select friendInfo)
            {
                this.availableRandomFriends[current2.uid] = current2;
            }
        }
        // With no friends at all, an invite popup opens instead and this popup closes.
        if (this.availableRandomFriends.Count == 0)
        {
            GiftNotSentInvitePopup.ShowPopup(new Action(this.Close));
            Debug.Log("No friends found to ask lives!!");
        }
        // The number of slots that can be filled, capped at maxItemCount.
        this.totalFriendsFound = Math.Min(this.maxItemCount, this.availableRandomFriends.Count);
        if (this.totalFriendsFound == 0)
        {
            this.Close();
        }
    }

    private void AddFriendButtons()
    {
        this.friendButtonsList = new List<FriendButton>();
        // A slot is skipped once the pool is empty, so the list can be shorter than maxItemCount.
        for (int i = 0; i < this.maxItemCount; i++)
        {
            this.AddFriendButton(i);
        }
    }

    private void CheckboxCallback(FriendInfo friendInfo, bool Checked)
    {
        if (Checked)
        {
            // Guards against adding the same friend twice when a checkbox reports checked again.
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
        if (this.extistingFriendButtonPrefab != null)
        {
            return this.extistingFriendButtonPrefab.gameObject;
        }
        return GuiSettings.GetFriendPickPrefab();
    }

    private void AddFriendButton(int x)
    {
        if (this.GetFriendPickPrefab() == null)
        {
            Debug.LogError("Friend prefab is null!");
            return;
        }
        FriendInfo randomFriend = this.GetRandomFriend();
        if (randomFriend != null)
        {
            FriendButton component = NGUITools.AddChild(this.existingFriendsPanel, this.GetFriendPickPrefab()).GetComponent<FriendButton>();
            this.SetPosition(component, x);
            component.CheckboxCallback(new Action<FriendInfo, bool>(this.CheckboxCallback));
            component.SetFriendInfo(randomFriend, MonsterKind.None, 100, 100);
            // New buttons start checked, so sending without changes asks every friend shown.
            this.CheckboxCallback(component.friendInfo, true);
            component.CheckboxCheck(this.checkedFriends);
            this.friendButtonsList.Add(component);
            return;
        }
        Debug.LogError("Trying to add null friend to position: " + x);
    }

    private void SetPosition(FriendButton friend, int x)
    {
        // Two rows of maxItemCount / 2. For 6 items, slot 4 sits at (0, -100) with the default
        // spacing. A value of 0 falls back to 3 per row.
        int num = this.maxItemCount / 2;
        if (num == 0)
        {
            num = 3;
        }
        friend.transform.localPosition = new Vector3((float)(this.paddingX + x % num * this.spacing), (float)(this.paddingY - x / num * this.spacingY), -1f);
        friend.slotNumber = x;
    }

    public void SetFriends()
    {
    }
}
