/*
 * Finds every Guide in the scene on demand and shows, completes or queries the ones matching a
 * type, through a static instance.
 */
using DG.Tweening;
using UnityEngine;

public class GuideController : MonoBehaviour
{
	private Guide[] guides;

	public static GuideController instance;

	private void Awake()
	{
		instance = this;
	}

	private void UpdateList()
	{
		guides = Object.FindObjectsOfType<Guide>();
	}

	public void Show(Guide.Type type)
	{
		UpdateList();
		Guide[] array = guides;
		foreach (Guide guide in array)
		{
			if (type == guide.type)
			{
				guide.Show();
			}
		}
	}

	/// <summary>
	/// Uses the list cached by the last Show or Done call; before either, it returns false. Only
	/// the first matching guide's content state counts.
	/// </summary>
	public bool IsShowing(Guide.Type type)
	{
		if (guides == null)
		{
			return false;
		}
		Guide[] array = guides;
		foreach (Guide guide in array)
		{
			if (type == guide.type)
			{
				return guide.content.activeSelf;
			}
		}
		return false;
	}

	public void Done(Guide.Type type)
	{
		UpdateList();
		Guide[] array = guides;
		foreach (Guide guide in array)
		{
			if (type == guide.type)
			{
				guide.Done();
			}
		}
	}
}
