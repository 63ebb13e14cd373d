using UnityEngine;

public class complimentPack : MonoBehaviour {

	/// <summary>
	/// The numeric values double as indexes into sprites and as the result of Show's correctTimes
	/// minus two.
	/// </summary>
	public enum Type { Good = 0, Great = 1, Excellent = 2, Amazing = 3, Unbelivable =4, Outstanding =5};

	public Animator anim;
	public SpriteRenderer sRenderer;

	public Sprite[] sprites;

	public GameObject particleGood;
	public GameObject particleGreat;
	public GameObject particleExcellent;
	public GameObject particleAmazing;
	public GameObject particleUnbelivable;
	public GameObject particleOutstanding;

	private GameObject particle;
	private int type;

	/// <summary>
	/// Maps a count of correct answers to a compliment tier, then shows its sprite, animation, two
	/// sounds and particle. For example, 4 gives type 2 (Excellent), and 10 gives 8, which is
	/// clamped to 5 (Outstanding).
	/// </summary>
	public void Show(int correctTimes) {
		type = correctTimes - 2;

		if(type > (int)Type.Outstanding)
			type = (int)Type.Outstanding;
		
		sRenderer.sprite = sprites[type];
		sRenderer.enabled = true;
        
        // Clearing the hide trigger first keeps a pending hide from firing after this show.
        anim.ResetTrigger("hide");
		anim.SetTrigger("show");

        // After the clamp, only values below zero fall outside the enum.
        if (System.Enum.IsDefined(typeof(Type), type))
        {
            switch ((Type)System.Enum.ToObject(typeof(Type), type))
            {
                case Type.Good:
                    Sound.instance.Play(Sound.Combo.Good_Music);
                    Sound.instance.Play(Sound.Combo.Good_Sound);
                    SpawParticle(particleGood);
                    break;
                case Type.Great:
                    Sound.instance.Play(Sound.Combo.Great_Music);
                    Sound.instance.Play(Sound.Combo.Great_Sound);
                    SpawParticle(particleGreat);
                    break;
                case Type.Excellent:
                    Sound.instance.Play(Sound.Combo.Excellent_Music);
                    Sound.instance.Play(Sound.Combo.Excellent_Sound);
                    SpawParticle(particleExcellent);
                    break;
                case Type.Amazing:
                    Sound.instance.Play(Sound.Combo.Amazing_Music);
                    Sound.instance.Play(Sound.Combo.Amazing_Sound);
                    SpawParticle(particleAmazing);
                    break;
                case Type.Unbelivable:
                    Sound.instance.Play(Sound.Combo.Unbelievable_Music);
                    Sound.instance.Play(Sound.Combo.Unbelievable_Sound);
                    SpawParticle(particleUnbelivable);
                    break;
                case Type.Outstanding:
                    Sound.instance.Play(Sound.Combo.Outstanding_Music);
                    Sound.instance.Play(Sound.Combo.Outstanding_Sound);
                    SpawParticle(particleOutstanding);
                    break;
                default:
                    break;
            }
        }
	}

	public void ResetComppack() {
		anim.ResetTrigger ("show");
		anim.SetTrigger ("hide");
		// Only the particle from the latest Show is held, so only that one is destroyed here.
		DestroyObject (particle);
	}

	/// <summary>
	/// Parents the new particle under this object at its local origin and unit scale, drawn last
	/// among its siblings, and keeps it in particle for ResetComppack.
	/// </summary>
	private void SpawParticle(GameObject prefab) {
		particle = Instantiate (prefab);
		particle.transform.SetParent (this.transform);
		particle.transform.SetAsLastSibling ();
		particle.transform.localPosition = Vector3.zero;
		particle.transform.localScale = Vector3.one;
	}

}
