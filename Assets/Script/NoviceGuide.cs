/*
 * Base for guide overlays: closing fires the "close" trigger, then deactivates the object once the
 * hiding clip has played.
 */
using UnityEngine;

public class NoviceGuide : MonoBehaviour {
	public Animator BaseBoardAni;
	public AnimationClip hidingAnimation;

	public virtual void CloseBaseBoard ()
	{
		BaseBoardAni.SetTrigger("close");
		Timer.Schedule (this, hidingAnimation.length, () => {
			gameObject.SetActive (false);
		});
	}
}
