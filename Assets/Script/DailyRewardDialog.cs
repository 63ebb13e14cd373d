/*
 * Daily reward popup that reports its display on Start and then reveals two Spine objects one
 * after the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ConsoleManager = MonoSingleton<ConsoleManager>;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DailyRewardDialog : Dialog
{
    public GameObject[] SpinesGameObjects;
    void Start()
    {
        base.Start();
        ReportDataManager.DailyGiftPopup();
        StartCoroutine(GoOut());

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }

    /// <summary>
    /// Shrinks both entries of SpinesGameObjects to zero scale. Then, for each in turn, it waits
    /// 0.3 seconds, activates it, waits 0.1 seconds and sets half scale. The array needs at least
    /// two elements or indexing throws.
    /// </summary>
    IEnumerator GoOut()
    {
        SpinesGameObjects[0].gameObject.transform.localScale = Vector3.zero;
        SpinesGameObjects[1].gameObject.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.3f);
        SpinesGameObjects[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        SpinesGameObjects[0].gameObject.transform.localScale = Vector3.one * 0.5f;
        yield return new WaitForSeconds(0.3f);
        SpinesGameObjects[1].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        SpinesGameObjects[1].gameObject.transform.localScale = Vector3.one * 0.5f;






    }


}
