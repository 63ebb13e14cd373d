/*
 * Share card showing the current unlocked level and total score over a world background built the
 * same way as the rank card, but requested at 480x360. The load callback skips the result if
 * either the RawImage is gone or no texture arrived. The help button stacks the good-score how-to
 * dialog with imageIndex 3.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShareScoreDialog : Dialog
{
    public Text LevelText;
    public Text ScoreText;
    public RawImage imagePhoto;
    public Image icon;

    public Sprite crossyIcon;

    void Start()
    {
        LevelText.text = "LV " + AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
        ScoreText.text = PlayerScore.All_PlayerScore.ToString();
        LoadBackGround();
    }
    void LoadBackGround()
    {
        StringBuilder url = new StringBuilder("http://cdn.gameimage.example/word/puzzlebg/");
        url.AppendFormat("sharebg/s_{0}_{1}.png", AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld + 1, AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld + 1);
        AppFacade.Instance.GetResourceManager().LoadTexture(url.ToString(), OnIconLoaded, 480, 360, true);
    }

    private void OnIconLoaded(string url, Texture2D textrue)
    {
        if (imagePhoto == null || textrue == null)
            return;
        imagePhoto.texture = textrue;
    }

	public void HelpClick()
	{
        DialogController.instance.ShowDialog(DialogType.HowToPlayGoodScoreDialog, DialogShow.STACK, new DialogParams().putExtraInt("imageIndex",3));

	}

}
