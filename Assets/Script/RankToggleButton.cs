/*
 * Swaps which of two labels is visible as a Toggle changes. It reads the Toggle's isOn instead of
 * the argument, texts needs two entries, and the button sound plays only when the toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankToggleButton : MonoBehaviour
{
    public Text[] texts;

    public void ValueChanged(bool ison)
    {
        if(GetComponent<Toggle>().isOn)
        {
            texts[0].gameObject.SetActive(true);
            texts[1].gameObject.SetActive(false);
            Sound.instance.PlayButton(Sound.Button.Default);
        }
		else
        {
            texts[1].gameObject.SetActive(true);
            texts[0].gameObject.SetActive(false);
        }
	}
}
