using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using EventUtil;

public class ShuffleHintButton : NoviceGuide
{
	public Transform fakeshuffle;
	public Transform fakehint;
	public Transform[] hintAndShuff;
	public Transform imageContent;
	public Text _coinNum;

	void StartGuid()
	{
		// Both buttons are needed: shuffle at [0] and hint at [1].
		if (hintAndShuff.Length > 1) {
			int value = 0;
			// Need data from shuffle and hint buttons
			float shuffPositiony = fakeshuffle.localPosition.y;
			bool changedContentPosition = false;
			// The tweened value is never read. The 5-second tween only drives a per-frame update
			// that keeps the fake buttons on the real ones.
			DOTween.To (() => value, x => value = x, 10, 5).OnUpdate (() => {
				// align fake button with the real button
				fakeshuffle.position = hintAndShuff [0].position;
				fakehint.position = hintAndShuff [1].position;

				// move the background
				if (!changedContentPosition) {
					changedContentPosition = true;
					ChangeContentPosition (fakeshuffle.localPosition.y - shuffPositiony);
				}
			});
		}

		EventDispatcher.TriggerEvent<bool>(GlobalEvents.HideSkills, false);
	}

	/// <summary>
	/// moves this content to have the shuffle/hint button at
	/// the same position as fakeshuffle/hint buttons
	/// </summary>
	/// <param name="yDistance">Shuffle and Hint buttons distance</param>
	void ChangeContentPosition (float yDistance) {
		imageContent.localPosition += new Vector3 (0, yDistance , 0);
		imageContent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Shows the skills hidden in StartGuid again whenever this overlay is disabled.
	/// </summary>
	void OnDisable () {
		EventDispatcher.TriggerEvent<bool>(GlobalEvents.HideSkills, true);
	}

	public void SetnecessaryElement (Transform[] hintAndShuff)
	{
		if (AppFacade.Instance.GetDataManager ().SkillData.IsHintHalfTime ()) {
			_coinNum.text = AppFacade.Instance.GetDataManager ().SkillData.NormalHintCost.ToString ();
		}

		// With fewer than two transforms, the ones set in the inspector are kept.
		if (hintAndShuff.Length > 1) {
			this.hintAndShuff = hintAndShuff;
		}

		StartGuid ();
	}

	public void GetIt()
	{
		ReportDataManager.Hint1_teach();
	}
}
