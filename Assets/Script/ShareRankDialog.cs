/*
 * Share card showing the player's profile photo, name, total score and a rank taken from
 * dialogData.coin, over a background fetched by world. The file name is one-based, so unlocked
 * world 0 and sub-world 2 request "sharebg/s_1_3.png" at 480x252. The callback only writes the
 * texture if the RawImage still exists, which covers a load finishing after the dialog is
 * destroyed.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShareRankDialog : Dialog
{
    public Text nameText;
    public Text ScoreText;
    public Text rankText;
    public RawImage imagePhoto;
    public Photo photo;
    public Image icon;
    public Sprite crossyIcon;

    void Start()
    {
        photo.url = AppFacade.Instance.GetDataManager().FireBaseData.FaceBookImageUrl;
        photo.Load();
        nameText.text = AppFacade.Instance.GetDataManager().FireBaseData.FBUsername;
        ScoreText.text = PlayerScore.All_PlayerScore.ToString();
        rankText.text = dialogData.coin.ToString();
        LoadBackGround();
    }
    void LoadBackGround()
    {
        StringBuilder url = new StringBuilder("http://cdn.gameimage.example/word/puzzlebg/");
        url.AppendFormat("sharebg/s_{0}_{1}.png", AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld + 1, AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld + 1);
        AppFacade.Instance.GetResourceManager().LoadTexture(url.ToString(), OnIconLoaded, 480, 252, true);
    }

    private void OnIconLoaded(string url, Texture2D textrue)
    {
        // Unity's == null is also true for a destroyed component.
        if (imagePhoto == null)
            return;
        imagePhoto.texture = textrue;
    }
}
