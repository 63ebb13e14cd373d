/*
 * Shows one onboarding overlay at a time, chosen by the GuideType passed to InitUserGuide. Callers
 * first hand over the level's cell dictionary and answer list through SetUserGuidElements, and the
 * word and challenge guides read them later. Each InitUserGuide call closes the overlay shown
 * before it, then activates the chosen child object and gives it the scene references it needs. It
 * also switches the mask and the line drawer's canControl, then copies the mask state into
 * StaticUI.Instance.isUserGuideShowing. guideTypeStatus remembers the last guide so that follow-up
 * steps (SecondWord, DailyMore) run only after the step before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FenbeTor {
	public class UserGuid : MonoBehaviour {

		public enum GuideType {
			None,
			FirstWord,
			SecondWord,
			ShuffleAndHint,
			RemoveAds,
			ChallengeWord,
			Bonus,
			BonusBan,
			DailyWord,
			DailyMore,
			GuideSpecificHint,
		}
	
		/// <summary>
		/// Last guide that recorded itself; None and RemoveAds leave it unchanged, so the follow-up
		/// checks see past them.
		/// </summary>
		private GuideType guideTypeStatus;

		public const int GuideFirstLevel  = 0;

		public const int GuideShuffleAndHint = 2;

		public const int GuideRemoveAds = 3;

		public const int GuideChallengeWord = 4;

		public const int GuideBonus = 5;

		public const int GuideNewSubworld = 6;

		public const int GuideBonusBan = 7;

		public GameObject FirstWord;

		public GameObject SecondWord;

		public GameObject ShuffleAndHint;

		public GameObject RemoveAds;

		public GameObject ChallengeWord;

		public GameObject Bonus;

		public GameObject BonusBan;

		public GameObject DailyWord;

		public GameObject DailyMore;

		public GameObject GuideSpecificHint;

		/// <summary>
		/// Its enabled state is what InitUserGuide publishes as "a guide is showing".
		/// </summary>
		public RawImage maskImage;

		public LevelMaster _levelMaster;

		public Pan _pan;

		public SkillManager _skillManager;

		private GameObject guideGameObject;

		public Material[] ChangeLayerMaterial;

		/// <summary>
		/// Null until SetUserGuidElements runs; handed unchanged to WordSliceGuide and
		/// ChallengeGuid.
		/// </summary>
		Dictionary<int, List<Cell>> WordRegionCellDictionary;

		List<string> currentLevelAnswerList;

		public Transform[] hintAndShuff;

		public Transform confirmBoxYesTrans;

		/// <summary>
		/// ConfirmBox Cancel button
		/// </summary>
		public Button confirmBoxCancelButton;
		public Transform rubyBalanceTrans;
		public Transform extraWordIconTrans;
		public Transform specificHintTrans;

		/// <summary>
		/// ExtraWord component on pan, use for locate position of Guide_BounsMission images
		/// </summary>
		public ExtraWordComponent _extraWord;

		/// <summary>
		/// Stores the caller's dictionary and list by reference, so it must run before the
		/// FirstWord, SecondWord or ChallengeWord guides are shown.
		/// </summary>
		public void SetUserGuidElements (Dictionary<int, List<Cell>> cellDictionary, List<string> currentLevelAnswerList) {
			WordRegionCellDictionary = cellDictionary;
			this.currentLevelAnswerList = currentLevelAnswerList;
		}
	
		/// <summary>
		/// Initiates the user guide.
		/// </summary>
		/// <param name="type">Type.</param>
		public void InitUserGuide (GuideType type)
		{
			// Hide the last guide
			if (guideGameObject != null) {
				// Every guide object must carry a NoviceGuide component; closing plays its hide
				// animation and deactivates it after the clip length, so the old overlay fades
				// while the new one opens.
				guideGameObject.GetComponent<NoviceGuide>().CloseBaseBoard();
			}
			// Cleared so that None, or a rejected follow-up step, leaves nothing to close on the
			// next call.
			guideGameObject = null;

			switch (type)
			{
			// Gives drawing back to the player; guideTypeStatus keeps the previous guide.
			case GuideType.None:
				{
					// allow drawing path
					_pan.lineDrawer.canControl = true;
					maskImage.enabled = false;
				}
				break;
			case GuideType.FirstWord:
				{
					maskImage.enabled = true;
					guideTypeStatus = GuideType.FirstWord;
					guideGameObject = FirstWord;
					WordSliceGuide wordGuide = guideGameObject.GetComponent<WordSliceGuide>();
					wordGuide.ResetAnimatorStatus();
					guideGameObject.SetActive(true);
					wordGuide.InitData(_pan,
						_levelMaster.gamePtr.FindAnUnSolvedAnswer(),
						WordRegionCellDictionary,
						currentLevelAnswerList,
						ChangeLayerMaterial);
					wordGuide.StartGuide (true);
				}
				break;
			// Shares the FirstWord object; only the false passed to StartGuide differs from the
			// first step.
			case GuideType.SecondWord:
				// Runs only right after a word guide; otherwise nothing opens and the mask keeps
				// its previous state.
				if (guideTypeStatus == GuideType.FirstWord || guideTypeStatus == GuideType.SecondWord) {
					maskImage.enabled = true;
					guideTypeStatus = GuideType.SecondWord;
					guideGameObject = FirstWord;
					WordSliceGuide wordGuide = guideGameObject.GetComponent<WordSliceGuide>();
					wordGuide.ResetAnimatorStatus();
					guideGameObject.SetActive(true);
					wordGuide.InitData(_pan,
						_levelMaster.gamePtr.FindAnUnSolvedAnswer(),
						WordRegionCellDictionary,
						currentLevelAnswerList,
						ChangeLayerMaterial);
					wordGuide.StartGuide (false);
				}
				break;
			case GuideType.ShuffleAndHint:
				{
					guideTypeStatus = GuideType.ShuffleAndHint;
					// block the drawing path
					_pan.lineDrawer.canControl = false;
					maskImage.enabled = true;
					guideGameObject = ShuffleAndHint;
					guideGameObject.SetActive (true);
					ShuffleHintButton shuffleGuide = guideGameObject.GetComponent<ShuffleHintButton> ();
					// SetnecessaryElement keeps the real shuffle and hint transforms and starts
					// moving the fake buttons onto them.
					if (shuffleGuide) {
						shuffleGuide.SetnecessaryElement (hintAndShuff);
					}
				}
				break;
			// Does not record guideTypeStatus, so a later SecondWord or DailyMore check still sees
			// the guide before this one.
			case GuideType.RemoveAds:
				{
					// block the drawing path
					_pan.lineDrawer.canControl = false;
					maskImage.enabled = true;
					guideGameObject = RemoveAds;
					guideGameObject.SetActive(true);
					RemoveAdsGuide removeAdsGuide = guideGameObject.GetComponent<RemoveAdsGuide>();
					// Must be set before InitGuide, which copies this position onto the fake ruby
					// balance.
					removeAdsGuide.rubyBalanceTrans = rubyBalanceTrans;
					removeAdsGuide.InitGuide ();
					
				}
				break;
			case GuideType.ChallengeWord:
				{
					guideTypeStatus = GuideType.ChallengeWord;
					// block the drawing path
					_pan.lineDrawer.canControl = false;
					maskImage.enabled = true;
					guideGameObject = ChallengeWord;
					guideGameObject.SetActive(true);
					ChallengeGuid challengeGuide = guideGameObject.GetComponent<ChallengeGuid>();
					if (challengeGuide) {
						challengeGuide.SetNecessaryData (WordRegionCellDictionary, ChangeLayerMaterial);
						challengeGuide.StartGuid ();
					}
				}
				break;
			case GuideType.Bonus:
				{
					guideTypeStatus = GuideType.Bonus;
					_pan.lineDrawer.canControl = false;
					maskImage.enabled = true;
					guideGameObject = Bonus;
					guideGameObject.SetActive(true);
					BonusGuide bonusGuide = guideGameObject.GetComponent<BonusGuide>();
					// Assigned before InitGuide, the same pattern as the RemoveAds guide.
					bonusGuide.extraWordIconTrans = extraWordIconTrans;
					bonusGuide.InitGuide ();
				}
				break;
			// Unlike most guides, leaves the line drawer's control as it was.
			case GuideType.DailyWord:
				{
					guideTypeStatus = GuideType.DailyWord;
					maskImage.enabled = true;
					guideGameObject = DailyWord;
					guideGameObject.SetActive(true);
					DailyWordGuide dailyGuide = guideGameObject.GetComponent<DailyWordGuide>();
					if (dailyGuide) {
						dailyGuide.SetText (_levelMaster.gamePtr.FindAnUnSolvedAnswer());
					}
				}
				break;
			case GuideType.DailyMore:
				// DailyMore opens only directly after DailyWord.
				if (guideTypeStatus == GuideType.DailyWord) {
					guideTypeStatus = GuideType.DailyMore;
					maskImage.enabled = true;
					guideGameObject = DailyMore;
					guideGameObject.SetActive(true);
				}
				break;
				case GuideType.GuideSpecificHint:
				{
					guideTypeStatus = GuideType.GuideSpecificHint;
					_pan.lineDrawer.canControl = false;
					maskImage.enabled = true;
					// "this." selects the GameObject field, because the bare name
					// GuideSpecificHint is also the component type used on the next lines.
					guideGameObject = this.GuideSpecificHint;
					guideGameObject.SetActive(true);
					GuideSpecificHint guide = guideGameObject.GetComponent<GuideSpecificHint>();
					guide._specificHintTrans = specificHintTrans;
					guide._confirmCancelButton = confirmBoxCancelButton;
					guide._confirmBoxYesTrans = confirmBoxYesTrans;
					guide._skillManager = _skillManager;
					// The guide receives the mask itself, so it can change the mask while it runs.
					guide._rawImage = maskImage;
					guide.InitData ();
				}
				break;
			// Reached by BonusBan, which has no case of its own, or by any value cast outside the
			// enum.
			default:
				maskImage.enabled = false;
				break;
			}
			// Placed after the switch so that every path, including rejected steps, publishes the
			// current mask state.
			StaticUI.Instance.isUserGuideShowing = maskImage.enabled;
		}
	}
}
