/*
 * Shows one message at a time: each ShowMessage call replaces the text, size and position, then
 * restarts the hide timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up message: a Text that shows the message and hides again after the given time.
/// </summary>
public class Toast : MonoSingleton<Toast>
{
    public Text messageText;

    public static Toast instance
    {
        get { return Instance; }
    }

    void Awake()
    {
        // With no Text assigned, one is made as a child so ShowMessage always has a target.
        if (messageText == null)
        {
            GameObject textObject = new GameObject("Text");
            textObject.transform.SetParent(transform, false);
            messageText = textObject.AddComponent<Text>();
        }
        messageText.gameObject.SetActive(false);
    }

    public void ShowMessage(string msg, float duration = 1.5f, ToastPositionEnum position = ToastPositionEnum.middle, int fontSize = 35)
    {
        messageText.text = msg;
        messageText.fontSize = fontSize;
        // high puts the text 300 px above centre, low 300 px below, and middle keeps it centred.
        messageText.rectTransform.anchoredPosition = new Vector2(0f, position == ToastPositionEnum.high ? 300f : position == ToastPositionEnum.low ? -300f : 0f);
        messageText.gameObject.SetActive(true);
        // Cancelling the pending hide stops an earlier toast's timer from hiding this new message
        // too soon.
        CancelInvoke("Hide");
        Invoke("Hide", duration);
    }

    void Hide()
    {
        messageText.gameObject.SetActive(false);
    }
}
