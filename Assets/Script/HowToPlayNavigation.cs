/*
 * Drives a paged tutorial: dots under content mark the current page, and the previous/next buttons
 * dim at the ends. The page index arrives either from PageView's OnPageChanged callback or from
 * NextPage/PreviousPage. Both go through pageChanged, which stores the index and recolors the dots
 * and buttons. Start must run first, since it builds the dot list and hooks the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayNavigation : MonoBehaviour {
	/// <summary>
	/// Last page shown; NextPage and PreviousPage step from this value.
	/// </summary>
	public int index;
	[SerializeField]
	Transform content;
	[SerializeField]
	Button[] buttons;
	public Image[] images;
	[SerializeField]
	PageView pageView;
	Color disableColor;
	Color enableColor;
	float aniDuration = 0.3f;

	/// <summary>
	/// Built once in Start from those children of content that have an Image, so it can be shorter
	/// than childCount.
	/// </summary>
	List<Image> ImageNavigation = new List<Image> ();

	Color buttonEnableColor = new Color (164 / 255f, 108 / 255f, 214 / 255f, 1f);
	Color buttonDisableColor = new Color (163 / 255f, 163 / 255f, 163 / 255f, 128 / 255f);

	// Use this for initialization
	void Start () {
		disableColor = new Color (190/255f, 175/255f, 216/255f);
		enableColor = new Color (93 / 255f, 50 / 255f, 167 / 255f);
		pageView.OnPageChanged = pageChanged;
		Image image;
		for (int i = 0; i < content.transform.childCount; ++i) {
			image = content.transform.GetChild (i).GetComponent<Image>();

			if (image) {
				ImageNavigation.Add (image);
			}
		}
	}

	void pageChanged (int index) {
		this.index = index;
		SetImageIndexOn(index);
	}

	IEnumerator InitSelf () {
		yield return new WaitForSeconds (0.01f);
		pageView.gameObject.SetActive (true);
		pageView.pageTo (0);
	}

	void SetImageIndexOn(int index) {
		for (int i = 0; i < ImageNavigation.Count; ++i) {
			ImageNavigation [i].color = disableColor;
		}
		// An index past the last dot leaves every dot dimmed and the buttons unchanged.
		if (ImageNavigation.Count > index) {
			ImageNavigation [index].color = enableColor;
			// With four dots: index 0 gives left off and right on, 3 gives left on and right off,
			// 1 or 2 enable both; with a single dot, index 0 takes the first branch.
			if (index == 0) {
				SetButtonsStates (false, true);
			} else if (index == ImageNavigation.Count-1) {
				SetButtonsStates (true, false);
			} else {
				SetButtonsStates (true, true);
			}
		}
	}

	void SetButtonsStates (bool leftOn, bool rightOn) {
		// buttons[0] is previous and buttons[1] is next; the array needs at least two entries.
		buttons [0].interactable = leftOn;
		buttons [1].interactable = rightOn;
		if (rightOn) {
			buttons [1].image.color = buttonEnableColor;
		} else {
			buttons [1].image.color = buttonDisableColor;
		}
		if (leftOn) {
			buttons [0].image.color = buttonEnableColor;
		} else {
			buttons [0].image.color = buttonDisableColor;
		}

	}

	public void onClick () {
		pageView.pageTo (0);

	}

	void Destroy () {
		pageView.OnPageChanged = null;
	}

	public void NextPage() {
		int target = index + 1;
		// Clamped: on the last of four pages, target 4 becomes 3, so the page is re-selected and
		// the sound still plays.
		if (target > ImageNavigation.Count-1) {
			target = ImageNavigation.Count-1;
		}
		// Updates the index and indicators before the page animation starts.
		pageChanged(target);
		pageView.PageToAnimation (target, aniDuration);
		Sound.instance.Play (Sound.Others.PanelShow, 1f);
	}

	public void PreviousPage() {
		int target = index - 1;
		// Clamped at the first page, in the same way as NextPage.
		if (target < 0) {
			target = 0;
		}
		pageChanged(target);
		pageView.PageToAnimation (target, aniDuration);
		Sound.instance.Play (Sound.Others.PanelShow, 1f);
	}
}
