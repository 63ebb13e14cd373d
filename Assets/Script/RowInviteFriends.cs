/*
 * Fills one invite-friend row with a name and an avatar photo loaded at 120 by 120, and plays the
 * button sound when its toggle changes.
 */
using UnityEngine;
using UnityEngine.UI;


public class RowInviteFriends : MonoBehaviour
{
    public Text nameText;
    public RectTransform rectTransform;
    public Photo photo;
    public Toggle toggleCheck;

    public void Build(string name, string avatarUrl)
    {
        nameText.text = name;
        photo.url = avatarUrl;
        photo.SetSize(120, 120);
        photo.SetRealSize(120, 120);
        photo.Load();
    }

    public void OnToggleChanged()
    {
        Sound.instance.PlayButton();
    }
}
