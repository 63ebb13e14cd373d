/*
 * Sets up the first scene and handles the Android back key. Awake registers the static instance,
 * enables Rijndael prefs, records today's play, stores a first-activity Unix timestamp for a fresh
 * player, and passes the unlocked level to the ad manager. Update sends Escape to the registered
 * back handlers or, when there are none, navigates between canvases.
 */
using System;
using System.Linq;
using UnityEngine;

public class FirstSceneController : MonoBehaviour
{
	public static FirstSceneController instance;

	private bool isTopPanelShowing;

	private event Action OnAndroidBackPressed;

	/// <summary>
	/// Add ignores a handler already in the invocation list, and remove acts only on one that is
	/// present, so each handler runs at most once per press.
	/// </summary>
	public event Action HidePanelAction
	{
		add
		{
			if (this.OnAndroidBackPressed == null || !this.OnAndroidBackPressed.GetInvocationList().Contains<Delegate>(value))
			{
				this.OnAndroidBackPressed += value;
			}
		}
		remove
		{
			if (this.OnAndroidBackPressed != null && this.OnAndroidBackPressed.GetInvocationList().Contains<Delegate>(value))
			{
				this.OnAndroidBackPressed -= value;
			}
		}
	}

	private void Awake()
	{
		instance = this;
		CPlayerPrefs.useRijndael(true);
		CUtils.SetPlayerOnToday();
		// The timestamp is written only on a fresh save, with no level unlocked and no stored
		// time, so later launches keep the first value.
		if (AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel == 0 && CUtils.GetActiveTime().Length == 0)
		{
			CUtils.SetActiveTime(Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString());
		}
		AppFacade.Instance.GetAdManager().SetGameLevel(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel);
	}

	private void Update()
	{
		// Back is ignored while a dialog is showing or when no DialogController exists.
		if (!(DialogController.instance == null) && Input.GetKeyDown(KeyCode.Escape) && !DialogController.instance.IsDialogShowing())
		{
			// Registered handlers take priority, and canvas navigation runs only when none are
			// registered.
			if (this.OnAndroidBackPressed != null && this.OnAndroidBackPressed.GetInvocationList().Length > 0)
			{
				this.OnAndroidBackPressed();
			}
			else if (!(MyCanvasController.instance == null))
			{
				MyCanvasType currentCanvasType = MyCanvasController.instance.GetCurrentCanvasType();
				// Home quits the app, MapWorld returns to Home, and any other canvas goes to
				// MapWorld.
				switch (currentCanvasType)
				{
				case MyCanvasType.Home:
					Application.Quit();
					break;
				case MyCanvasType.MapWorld:
					MyCanvasController.instance.ShowCanvas(MyCanvasType.Home, false);
					if (PlayerPrefs.GetString("FirstDailyRewardShowState").Equals("cannot_show"))
					{
						PlayerPrefs.SetString("FirstDailyRewardShowState", "should_show");
					}
					break;
				default:
					if (currentCanvasType == MyCanvasType.Game)
					{
						// On the Game canvas, a missing GlobalGameValue does nothing, and a daily
						// level returns to Daily; otherwise it falls through to MapWorld.
						if (GlobalGameValue.instance == null)
						{
							break;
						}
						if (GlobalGameValue.instance.isDailyLevel)
						{
							MyCanvasController.instance.ShowCanvas(MyCanvasType.Daily, false);
							break;
						}
					}
					MyCanvasController.instance.ShowCanvas(MyCanvasType.MapWorld, false);
					break;
				}
			}
		}
	}
}
