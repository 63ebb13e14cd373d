/*
 * Lines a second extra-word icon up with the real one and fills the guide text with the level's
 * banned word length.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// v.0.4.6 - Bouns word ban-1-letter word功能新手引导
/// </summary>
public class BonusBanGuide : NoviceGuide
{
    public Transform extraWordIconTrans;
    public Transform fakeExtraWordIconTrans;
    public Text _text;
    public Text _banNum;
    private int _banNumIndex = 0; 
    public void InitGuide(int banNumIndex)
    {
        fakeExtraWordIconTrans.position = extraWordIconTrans.position;
        // Zero or negative input keeps the stored index. Index 0 gives "No 2-letter words... 3 or
        // more", and 1 gives 3 and 4.
        if (banNumIndex > 0)
        {
            _banNumIndex = banNumIndex;
        }

        _text.text = string.Format("No {0}-letter words in this level, only words with {1} or more letters are valid.",(_banNumIndex + 2),(_banNumIndex + 3));
        _banNum.text = (_banNumIndex + 2).ToString();
    }

    public void GotIt()
    {
    }

}
