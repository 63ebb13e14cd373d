/*
 * Base scene controller: Awake switches CPlayerPrefs to Rijndael mode, Start saves prefs and plays
 * the configured music, and pausing saves prefs again.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
	public GameObject[] donotDestroyOnLoad;

	public string sceneName;

	public Music.Type music;

	protected virtual void Awake()
	{
		CPlayerPrefs.useRijndael(true);
	}

	protected virtual void Start()
	{
		CPlayerPrefs.Save();
		Music.instance.Play(music);
	}

	public virtual void ReActive()
	{
	}

	public virtual void CloseNeedDo()
	{
	}

	public virtual void OnApplicationPause(bool pause)
	{
		CPlayerPrefs.Save();
	}
}
