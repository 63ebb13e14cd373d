/*
 * Fills one ranking card with a score, photo and rank number, and pulses its scale on every second
 * ScaleAni call.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class winInfoScripts : MonoBehaviour
{
    public Text _score;
    public Photo _photo;
    public Text _No;

    private int num;

    public void SetInfo(string score, string url, int no)
    {
        _score.text = score;
        _photo.url = url;
        _No.text = no.ToString();
        _photo.Load();
    }

    public void SetNo(int no)
    {
        _No.text = no.ToString();
    }


    public void ScaleAni()
    {
        // num counts calls: the 2nd, 4th and later even calls shrink to 0.8 in 0.05 s, then grow
        // back to 1.
        if(num % 2 == 1)
        {
            transform.DOScale(0.8f, 0.05f).SetEase(Ease.InOutQuart).OnComplete(()=> {
                transform.DOScale(1, 0.05f);
            });
        }

        num++;
    }
}
