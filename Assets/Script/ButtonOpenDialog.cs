/*
 * Opens the configured dialog on click. For the shop dialog it first clears the shop hint flag,
 * and it reports the click when in the play scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonOpenDialog : MyButton
{
    public DialogType dialogType;
    public DialogShow dialogShow;
    public Text textText;

    protected override void Start()
    {
        base.Start();
        // The label is optional; when it is assigned it gets the localized text for
        // ExtraWordsAlreadyHave.
        if (textText != null)
        {
            textText.text = Language.Get("ExtraWordsAlreadyHave");
        }
    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        if (dialogType == DialogType.Shop)
        {
            CPlayerPrefs.SetBool("shop_open_hint", false);
        }

        DialogController.instance.ShowDialog(dialogType, dialogShow, (DialogParams)null);

        // The report runs for any dialogType whenever the active scene is named PlayScene; other
        // scenes report nothing.
        string sceneName = SceneManager.GetActiveScene().name;
        switch (sceneName)
        {
            case "PlayScene":
                ReportDataManager.PlaySceneShopButtonClick();
                break;
        }
    }
}
