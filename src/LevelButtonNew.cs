using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's button on the map. Friends' avatars sit beside it, one avatar a friend on the map.
/// </summary>
public class LevelButtonNew : MonoBehaviour
{
    public int levelIndex;
    public Campaign campaign;
    public float friendSpacing = 40;

    private static List<FriendButtonUnity> friendsOnMap = new List<FriendButtonUnity>();

    public static void ClearFriendsOnMap()
    {
        friendsOnMap.Clear();
    }

    /// <summary>
    /// With moveOut the avatar slides out of the button to its place; an older avatar of the same
    /// friend goes, and the new one slides on from where it was.
    /// </summary>
    public void AddFriend(FriendButtonUnity prefab, FriendInfo friendInfo, bool moveOut, bool me)
    {
        FriendButtonUnity old = friendsOnMap.Find(friend => friend != null && friend.friendInfo.uid == friendInfo.uid);
        Vector3? oldPosition = null;
        if (old != null)
        {
            oldPosition = old.transform.position;
            friendsOnMap.Remove(old);
            NGUITools.Destroy(old.gameObject);
        }
        int count = GetComponentsInChildren<FriendButtonUnity>().Length;
        FriendButtonUnity avatar = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<FriendButtonUnity>();
        NGUITools.SetActive(avatar.gameObject, true);
        avatar.SetFriend(friendInfo);
        friendsOnMap.Add(avatar);
        Vector3 place = new Vector3(friendSpacing * count, friendSpacing, 0);
        if (oldPosition != null)
        {
            // The friend's avatar goes on from where the older one was, on this button or another.
            avatar.transform.position = oldPosition.Value;
            TweenPosition.Begin(avatar.gameObject, 0.5f, place);
        }
        else if (moveOut)
        {
            TweenPosition.Begin(avatar.gameObject, 0.5f, place);
        }
        else
        {
            avatar.transform.localPosition = place;
        }
    }

    /// <summary>
    /// The button of the given campaign whose level is nearest the given one, not past it, or null:
    /// a level past the buttons shown resolves to the last one, a level short of them to none.
    /// </summary>
    public static LevelButtonNew FindButtonByClosestIndex(CampaignLevelIndex index, int subIndex, List<LevelButtonNew> buttons)
    {
        LevelButtonNew closest = null;
        foreach (LevelButtonNew button in buttons)
        {
            if (button.campaign == index.campaign && button.levelIndex <= index.levelIndex && (closest == null || button.levelIndex > closest.levelIndex))
            {
                closest = button;
            }
        }
        return closest;
    }
}
