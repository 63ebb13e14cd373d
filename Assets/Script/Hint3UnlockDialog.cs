/*
 * A gift dialog for the Hint3 unlock day that adds a delayed unlock animation and a particle burst
 * to the base gift display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Hint3UnlockDialog : DailyGiftDialog {

	[Header ("Hint3解锁动画")]
	public Animator ani;
	public ParticleSystem Particle;
	public Image Lock;

    IEnumerator StartAni(){
		yield return new WaitForSeconds (0.5f);
		ani.SetBool ("IsPlay", true);
		Particle.Play ();
    }

	public override void ShowGift(DailySignController controller, UserConfigDailyGiftItem configItem)
	{
		// Set before base.ShowGift so that the base call sees it.
		needShowHint3Ani = true;
		base.ShowGift(controller, configItem);
		StartCoroutine (StartAni ());
	}


}
