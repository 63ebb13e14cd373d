/*
 * Shows a friend's profile photo at the given width and height, loaded from the friend entry's
 * photo URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFbFriend : Photo
{
    public FBFriendItem friendItem;

    public void Initialized(FBFriendItem item, int width, int height)
    {
        friendItem = item;

        SetSize(width, height);
        url = friendItem.photoUrl;
        Load();
    }
}
