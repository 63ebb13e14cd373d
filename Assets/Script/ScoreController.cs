/*
 * Keeps a running score in CPlayerPrefs under one key and raises onScoreChanged after each change.
 */
using System;
using UnityEngine;

public class ScoreController : MonoBehaviour
{
	public static ScoreController Instance;

	public const int NormalScore = 5;

	private string KEY = "EN_Score";

	public static Action onScoreChanged;

	private void Awake()
	{
		Instance = this;
	}

	public void CountLastScore()
	{
		// Seeds a zero score once from progress: unlocked level 4 gives (4-1)×5 = 15. A non-zero
		// score is left alone, but the event still fires, and fires twice when seeding.
		if (CPlayerPrefs.GetInt(KEY, 0) == 0)
		{
			AddScore(GetNormalLevelScore());
		}
		if (onScoreChanged != null)
		{
			onScoreChanged();
		}
	}

	private int GetNormalLevelScore()
	{
		return (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel - 1) * 5;
	}

	public void AddScore(int score)
	{
		CPlayerPrefs.SetInt(KEY, CPlayerPrefs.GetInt(KEY, 0) + score);
		if (onScoreChanged != null)
		{
			onScoreChanged();
		}
	}

	public int GetScore()
	{
		return CPlayerPrefs.GetInt(KEY, 0);
	}
}
