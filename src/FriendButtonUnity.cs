using UnityEngine;

/// <summary>
/// A friend's avatar on the map.
/// </summary>
public class FriendButtonUnity : MonoBehaviour
{
    public UILabel nameLabel;
    internal FriendInfo friendInfo;

    public void SetFriend(FriendInfo friendInfo)
    {
        this.friendInfo = friendInfo;
        nameLabel.text = friendInfo.GetFullName();
    }
}
