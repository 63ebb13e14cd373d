/*
 * A reward icon label. SetText writes the title prefix followed by the number. With fitSize set,
 * it also resets the label's scale, fits its height to the content and uses font size 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftItem : MonoBehaviour {
    public Text giftNum;
    public string gifttittle;
    public void SetText(string number, bool fitSize = false) {
        giftNum.text = string.Format("{0}{1}", gifttittle, number);
        if (fitSize)
        {
            giftNum.transform.localScale = new Vector3(1f,1f,1f);
            giftNum.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            giftNum.fontSize = 50;

        }
    }

    public void SetTittleText(string tittle) {
        // Needs a child named "NameText" with a Text component; without one, Find returns null and
        // the GetComponent call throws.
        transform.Find("NameText").GetComponent<Text>().text = tittle;
    }
}
