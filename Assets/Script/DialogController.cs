using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens dialogs and keeps track of the current one. A dialog is made from the prefab
/// Resources/Dialogs/&lt;prefab name&gt;, the prefab of the Dialog script that serves the DialogType.
/// Dialogs covered by STACK, SHOW_PREVIOUS or OVER_CURRENT wait in a list and come back when the
/// dialog above them closes.
/// </summary>
public class DialogController : MonoBehaviour
{
    public static DialogController instance;

    public Dialog current { get; private set; }

    private readonly List<Dialog> m_previous = new List<Dialog>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowDialog(DialogType type, DialogShow option = DialogShow.REPLACE_CURRENT, DialogData data = null, DialogParams param = null)
    {
        if (option == DialogShow.DONT_SHOW_IF_OTHERS_SHOWING && IsDialogShowing())
        {
            return;
        }
        Dialog dialog = GetDialog(type);
        if (data != null)
        {
            dialog.SetData(data);
        }
        if (param != null)
        {
            dialog.SetParam(param);
        }
        dialog.RefreshData();
        ShowDialog(dialog, option);
    }

    public void ShowDialog(DialogType type, DialogParams param)
    {
        ShowDialog(type, DialogShow.REPLACE_CURRENT, null, param);
    }

    public void ShowDialog(DialogType type, DialogShow option, DialogParams param)
    {
        ShowDialog(type, option, null, param);
    }

    /// <summary>
    /// Shows a dialog that already exists. REPLACE_CURRENT closes the current dialog, STACK and
    /// SHOW_PREVIOUS hide it until this one closes, OVER_CURRENT leaves it open beneath.
    /// </summary>
    public void ShowDialog(Dialog dialog, DialogShow option = DialogShow.REPLACE_CURRENT)
    {
        if (option == DialogShow.DONT_SHOW_IF_OTHERS_SHOWING && IsDialogShowing())
        {
            return;
        }
        m_previous.Remove(dialog);
        if (current != null && current != dialog)
        {
            Dialog covered = current;
            current = null;
            if (option == DialogShow.REPLACE_CURRENT)
            {
                covered.Close();
            }
            else
            {
                if (option != DialogShow.OVER_CURRENT)
                {
                    covered.Hide();
                }
                m_previous.Add(covered);
            }
        }
        current = dialog;
        dialog.onDialogClosed -= OnDialogClosed;
        dialog.onDialogClosed += OnDialogClosed;
        dialog.Show();
    }

    /// <summary>
    /// Makes the dialog of the type (not yet shown).
    /// </summary>
    public Dialog GetDialog(DialogType type)
    {
        GameObject prefab = Resources.Load<GameObject>("Dialogs/" + GetClassName(type));
        Dialog dialog = Instantiate(prefab).GetComponent<Dialog>();
        dialog.dialogType = type;
        return dialog;
    }

    public bool IsDialogShowing()
    {
        return current != null && current.IsShowing();
    }

    public void CloseCurrentDialog()
    {
        if (current != null)
        {
            current.Close();
        }
    }

    /// <summary>
    /// Forgets all dialogs; called on scene loads, which destroy them (a closing one before its DoClose clears
    /// StaticUI.isDialogInClosing, so it is cleared here).
    /// </summary>
    public void Release()
    {
        current = null;
        m_previous.Clear();
        MonoSingleton<StaticUI>.Instance.isDialogInClosing = false;
    }

    private void OnDialogClosed(Dialog dialog)
    {
        dialog.onDialogClosed -= OnDialogClosed;
        if (dialog != current)
        {
            m_previous.Remove(dialog);
            return;
        }
        current = null;
        if (m_previous.Count > 0)
        {
            current = m_previous[m_previous.Count - 1];
            m_previous.RemoveAt(m_previous.Count - 1);
            if (current != null && !current.IsShowing())
            {
                current.Show();
            }
        }
    }

    /// <summary>
    /// The prefab serving each type whose name differs from the type's own name (FBSignInDialog is a prefab of the
    /// Dialog class itself).
    /// </summary>
    private static string GetClassName(DialogType type)
    {
        switch (type)
        {
            case DialogType.Shop:
                return "StoreDialog";
            case DialogType.HowtoPlay:
            case DialogType.SpecialLevelDialog:
            case DialogType.BonusWordDialog:
            case DialogType.HowToPlayGoodScoreDialog:
                return "HowToPlayDialog";
            case DialogType.ExtraWord:
                return "ExtraWordDialog";
            case DialogType.rate:
                return "OldRateDialog";
            case DialogType.email:
                return "EmailDialog";
            case DialogType.Gift:
                return "GiftDialog";
            case DialogType.ShopSuccess:
            case DialogType.SubscriptionSuccessDialog:
                return "ShopSuccessDialog";
            case DialogType.DailyRewardCoinDialog:
                return "DailyRewardDialog";
            case DialogType.FBSignIn:
                return "FBSignInDialog";
            case DialogType.PromptForPublishDialog:
                return "OkDialog";
            case DialogType.PromotionIphoneX:
                return "PromotionIPhoneXDialog";
            case DialogType.StoneDialog:
                return "StoneClickDialog";
            case DialogType.PromotionNormal:
            case DialogType.PromotionNoAds:
            case DialogType.PromotionHalfHint:
            case DialogType.PromotionFreeHint:
                return "PromoteDialog";
            case DialogType.LimitSale:
                return "LimitSaleDialog";
            case DialogType.SpecialOfferGift:
                return "HalfHintDialog";
            case DialogType.DailyGiftWheel:
                return "DailySignGiftWheelDialog";
            case DialogType.DailySignHelp:
                return "DailySignHelpDialog";
            case DialogType.ActivityReward:
                return "ActivitysRewardDialog";
            case DialogType.ActivityCombDesDialog:
                return "ActivityCombDialog";
            case DialogType.ActivityLevelDesDialog:
                return "ActivityLevelDialog";
            case DialogType.ActivityHelpDialog:
                return "ActivitysHelpDialog";
            case DialogType.SelectHowToPlayDialog:
                return "SelectHowToPlay";
            case DialogType.ShopPiggyBankDialog:
                return "PiggyBankDialog";
            case DialogType.CommentText:
                return "CommentDialog";
            case DialogType.PushDisAbleDialog:
            case DialogType.PushContinueDialog:
                return "PushDialog";
            case DialogType.EmailGiftDialog:
                return "MailGiftDialog";
            case DialogType.EmailCodeDialog:
                return "MailCodeDialog";
            default:
                return type.ToString();
        }
    }
}
