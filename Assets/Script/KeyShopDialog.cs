/*
 * Only runs the base Dialog start-up and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFramework;

public class KeyShopDialog : Dialog
{
   
	
   protected override void Start()
    {
        base.Start();
	}
	
}
