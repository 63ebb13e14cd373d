/*
 * Loads the first friend's photo at 120x120 into a SpriteRenderer. Initialized sets the size and
 * then requests the texture. The callback checks the texture's size and the object's state, builds
 * a centred sprite and then raises onPhotoLoaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 最高好友依附Photo组建
/// </summary>
public class MapFBFriendItem : Photo
{
    /// <summary>
    /// 好友数据表
    /// </summary>
    public List<FBFriendItem> listFriend;

    ///<summary>
    ///头像Image
    /// </summary>
    public SpriteRenderer headIcon; //使用SpriteRenderer

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialized()
    {
        SetSize(120, 120);
        Load();
    }

    /// <summary>
    /// 加载加载头像
    /// </summary>
    public override void Load()
    {
        // With an empty list or a null first entry, no request is made.
        if (listFriend.Count > 0 && listFriend[0] != null)
        {
            AppFacade.Instance.GetResourceManager().LoadTexture(listFriend[0].photoUrl, MyPictureCallback, width, height, true);
        }
    }
    /// <summary>
    /// 图片下载完成响应
    /// </summary>
    /// <param name="url"></param>
    /// <param name="texture"></param>
    public override void MyPictureCallback(string url, Texture2D texture)
    {
        // Any texture that is not exactly width by height is dropped.
        if (texture == null || texture.width != width || texture.height != height)
        {
            return;
        }
        // Skipped when the object is destroyed or inactive, or when there is no headIcon.
        if (!gameObject || !gameObject.activeSelf || !headIcon)
        {
            return;
        }


        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        if (sprite == null)
        {
            return;
        }

        headIcon.sprite = sprite;
        OnPhotoLoaded(texture);
    }

    protected override void OnPhotoLoaded(Texture2D texture)
    {
        if (onPhotoLoaded != null)
        {
            onPhotoLoaded(texture);
        }
    }

}
