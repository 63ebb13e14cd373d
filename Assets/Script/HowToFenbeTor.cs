/*
 * Opens the good-score how-to-play dialog, passing 3 as its "imageIndex" extra.
 */
using UnityEngine;

public class HowToFenbeTor : MonoBehaviour {

    public void ScoreClick()
    {
        DialogController.instance.ShowDialog(DialogType.HowToPlayGoodScoreDialog,DialogShow.SHOW_PREVIOUS, new DialogParams().putExtraInt("imageIndex", 3));
    }
}
