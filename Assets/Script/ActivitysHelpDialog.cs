/*
 * A help dialog that copies the activity title and description from its dialog data into its two
 * text fields when it starts.
 */
using UnityEngine.UI;

public class ActivitysHelpDialog : Dialog {
    public Text tittle;
    public Text des;

    protected override void Start()
    {
        base.Start();
        TalvoZa.Log.Info("ActivitysHelpDialog"+dialogData.Activitydes);
        tittle.text = dialogData.Activitytittle;
        des.text = dialogData.Activitydes;
    }
}
