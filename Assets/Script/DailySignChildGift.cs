using UnityEngine;
using UnityEngine.UI;

public class DailySignChildGift : MonoBehaviour
{
    public Image IconImage;
    public Text countText;
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void SetActive(bool bActive)
    {
        this.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// Count icons pass an amount and sale icons pass a duration, both shown as plain digits.
    /// </summary>
    public void SetCount(int count)
    {
        countText.SetText("" + count);
    }

    public void SetIcon(Sprite icon)
    {
        IconImage.sprite = icon;
    }

}
