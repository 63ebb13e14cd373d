/*
 * Registers itself as the static Instance on Awake and has no other behavior.
 */
using UnityEngine;

public class TimerController : MonoBehaviour
{
	private bool isStartQuitTimer;

	private int fQuitTimer;

	public static TimerController Instance;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
	}
}
