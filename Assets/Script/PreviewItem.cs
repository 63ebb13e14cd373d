/*
 * Fills one preview ranking row. The name falls back to tempName when fbName is empty. Rank and
 * score are written only if their Text fields are assigned. The photo is reset to the default
 * texture before Photo loads headUrl. A frame sprite marks the top three ranks.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

public class PreviewItem : MonoBehaviour
{
    [SerializeField]
    Text name;
    [SerializeField]
    Text score;
    [SerializeField]
    Text rank;

    [SerializeField]
    private Photo photoImage;
    [SerializeField]
    private Sprite[] sprites;
    [SerializeField]
    private Image phoImage;

    [SerializeField]
    private Sprite defaultImage;
    [SerializeField]
    private RawImage photo;

    void Start()
    {
    }
    public void Init(GloInfoCardModel infoModel, int scorerank)
    {
        if (string.IsNullOrEmpty(infoModel.fbName))
        {
            name.text = infoModel.tempName;
        }
        else
        {
            name.text = infoModel.fbName;
        }
        if (rank)
        {
            rank.text = scorerank.ToString();
        }

        if (score)
        {
            score.text = infoModel.score.ToString();
        }
        // Shows the default texture so the row is never blank while the remote picture loads.
        if(photo&&defaultImage)
        {
            photo.texture = defaultImage.texture;
        }
        photoImage.url = infoModel.headUrl;
        photoImage.Load();
        SetPhotoOutLine(scorerank);
    }

    /// <summary>
    /// Needs phoImage and at least three sprites; otherwise it returns and leaves the frame as it
    /// was. Rank 1 uses sprites[0], 2 uses sprites[1], 3 uses sprites[2], and any other rank hides
    /// the frame.
    /// </summary>
    private void SetPhotoOutLine(int rank)
    {
        if(phoImage == null || sprites.Length < 3)
        {
            return;
        }

        phoImage.gameObject.SetActive(true);
        if(rank == 1)
        {
            phoImage.sprite = sprites[0];
        }
        else if(rank == 2)
        {
            phoImage.sprite = sprites[1];
        }
        else if(rank == 3)
        {
            phoImage.sprite = sprites[2];
        }
        else
        {
            phoImage.gameObject.SetActive(false);
        }
    }
}
