/*
 * Destroys its own object after a delay: it waits the given seconds, fades the sprite to
 * transparent over 0.1 s, and then destroys the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RubyFly : MonoBehaviour
{
    public SpriteRenderer _sprite;
    public void DelayDestroy(float time)
    {
        StartCoroutine(DelayDestroyCor(time));
    }
    IEnumerator DelayDestroyCor(float time)
    {
        yield return new WaitForSeconds(time);
        _sprite.DOFade(0, 0.1f).OnComplete(()=> {
            Destroy(gameObject);
        });
    }
}
