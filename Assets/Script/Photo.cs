using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An avatar picture loaded from url (width x height) into photo.
/// </summary>
public class Photo : MonoBehaviour
{
    public RawImage photo;
    public string url;
    public Action<Texture2D> onPhotoLoaded;

    protected int width = 128;
    protected int height = 128;

    /// <summary>
    /// Size of the picture asked for.
    /// </summary>
    public void SetSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Size the picture is shown at.
    /// </summary>
    public void SetRealSize(int width, int height)
    {
        photo.rectTransform.sizeDelta = new Vector2(width, height);
    }

    public virtual void Load()
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        AppFacade.Instance.GetResourceManager().LoadTexture(url, MyPictureCallback, width, height, true);
    }

    /// <summary>
    /// A picture for an url this photo no longer shows (a reused list item) is dropped.
    /// </summary>
    public virtual void MyPictureCallback(string url, Texture2D texture)
    {
        if (texture == null || url != this.url || !photo)
        {
            return;
        }
        photo.texture = texture;
        OnPhotoLoaded(texture);
    }

    protected virtual void OnPhotoLoaded(Texture2D texture)
    {
        if (onPhotoLoaded != null)
        {
            onPhotoLoaded(texture);
        }
    }
}
