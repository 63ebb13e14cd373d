/*
 * Copies targetpos's position onto pos on every tween update for five seconds. The int tween
 * serves only as a timer.
 */
using UnityEngine;
using DG.Tweening;

public class SynoPosition : MonoBehaviour
{
    public Transform pos;
    public Transform targetpos;
    void Start()
    {
        int tempVal = 0;
        DOTween.To(()=> tempVal, x=> tempVal = x, 100, 5f).OnUpdate(()=>{pos.position = targetpos.position;});
    }
}
