/*
 * Shows a guide that points at a map level, and ProcessData.Show13UserGuid stays true while this
 * object exists. Clicking starts Classic mode at world 0, subworld 1, level 0 in PlayScene, then
 * removes the guide.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubGuideScript : MonoBehaviour {
	public Transform maplevel;
	public Image image;
	public GameObject guide;

	void Start()
	{
		AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid = true;
	}

	/// <summary>
	/// Clears the flag set in Start, including when OnClick destroys this object.
	/// </summary>
	void OnDestroy () {
		AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid = false;
	}
	public void OnClick()
	{
		AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
		AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = 0;
		AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = 1;
		AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = 0;
		AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("PlayScene", UnityEngine.SceneManagement.LoadSceneMode.Single);
		Sound.instance.PlayButton (Sound.Button.Default);
		// Destroy is deferred until the end of the frame, so the report and the flag reset below
		// still run.
		Destroy(gameObject);
		ReportDataManager.Load_level13();
		StaticUI.Instance.isUserGuideShowing = false;
	}

	public void SetMaplevelPosition (Vector3 vec)
	{
		maplevel.position = vec;
	}

	public void StartGuide () {
		image.SetColorAlpha (0.35f);
		guide.SetActive (true);
		// Set here and cleared in OnClick, so the flag spans the guide's visible lifetime.
		StaticUI.Instance.isUserGuideShowing = true;
	}
}
