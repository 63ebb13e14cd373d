/*
 * Fills the guide text telling the player which word earns a flower.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyWordGuide : NoviceGuide
{
    public Text text;

    public void SetText(string word)
    {
        text.text = $"Play the word {word} to collect a flower!";
    }
}
