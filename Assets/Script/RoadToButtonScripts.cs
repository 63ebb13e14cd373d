/*
 * Endlessly alternates two buttons by horizontal scale. After waitTime, button 1 collapses to zero
 * width, then button 2 expands to full width. After another wait, the reverse runs. The two
 * coroutines restart each other from tween completion callbacks, so the cycle has no end
 * condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RoadToButtonScripts : MonoBehaviour
{
    public Transform RoadToXButton1;
    public Transform RoadToXButton2;
    public float waitTime = 0.5f;
    public float durationTime = 0.3f;

    void Start()
    {
        StartCoroutine(Button1ScaleZero());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Button1ScaleZero() {
        // Each half-cycle is a pause plus two sequential tweens: with the defaults, 0.5 + 0.3 +
        // 0.3 = 1.1 seconds.
        yield return new WaitForSeconds(waitTime);
        RoadToXButton1.DOScaleX(0, durationTime).OnComplete(()=>{
            RoadToXButton2.DOScaleX(1 ,durationTime).OnComplete(()=>{
                StartCoroutine(Button2ScaleZero());
            });
        });
    }
    IEnumerator Button2ScaleZero() {
        yield return new WaitForSeconds(waitTime);
        RoadToXButton2.DOScaleX(0, durationTime).OnComplete(()=>{
            RoadToXButton1.DOScaleX(1 ,durationTime).OnComplete(()=>{
                StartCoroutine(Button1ScaleZero());
            });
        });
    }
}
