/*
 * Support dialog whose email button passes an empty subject and body, with a fixed support
 * recipient, to UnitySentEmail.Send.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using jaltavex.AssetBundlePacker;
using ConsoleManager = MonoSingleton<ConsoleManager>;

public class EmailDialog : Dialog
{

    protected override void Start()
    {
        base.Start();
    }
    /// <summary>邮箱</summary>
    public void OnClickEmail()
    {
        string subject = string.Empty;
        string body = string.Empty;
        string recipient = "support@mail.example";
        UnitySentEmail.Send(subject, body, recipient);
    }


}
