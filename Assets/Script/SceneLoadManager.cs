/*
 * Switches scenes, closing any open dialog first, and reacts to each finished load by releasing
 * cached resources and dialogs and by starting music chosen from the new scene's name. Only
 * LoadSceneAsync tracks its operation and ignores new requests while one is pending; LoadScene and
 * GoReStartGame always start a load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager : MonoBehaviour {

	private AsyncOperation _sceneAsyncOperation;

	void OnEnable()
	{
		// Paired with the removal in OnDisable so the handler is never registered twice.
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}
		
	public void LoadScene(string sceneName)
	{
		this.CheckDialogCloseInSceneChange();

		SceneManager.LoadSceneAsync(sceneName);
	}

	public void LoadSceneAsync(string sceneName, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
	{
		// Runs before the busy check, so the dialog closes even when the request is then ignored.
		this.CheckDialogCloseInSceneChange();

		if (this._sceneAsyncOperation != null && this._sceneAsyncOperation.isDone == false)
		{
			return;
		}

		this._sceneAsyncOperation = SceneManager.LoadSceneAsync(sceneName, loadSceneMode);
	}

	private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		//关卡加载后释放内存
		AppFacade.Instance.GetResourceManager().Release();
		DialogController.instance.Release();
		PromoteController.Instance.OnLevelFinishedLoading(scene,mode);
	}

	private void OnLevelWasLoaded(int level)
	{
        // Music is chosen from the active scene's name; any other scene leaves the current music
        // playing.
        string activeSceneName = SceneManager.GetActiveScene().name;
        
        switch (activeSceneName)
        {
		case "Login":
			Music.instance.Play(Music.Type.Menu);
			break;
		case "Map":
            Music.instance.Play(Music.Type.Menu);

            AppFacade.Instance.GetEventQuestManager().GoToMapScene();
			break;
		case "PlayScene":

			// Classic mode plays the music of the current sub-world. Every other mode plays Daily.
			if (AppFacade.Instance.GetDataManager ().LevelData.gameMode == LevelData.GameMode.Classic) {
				Music.instance.Play (Music.instance.GetMusicTypeByWorld(AppFacade.Instance.GetDataManager ().LevelData.CurrentSubWorld));
			} else {
				Music.instance.Play (Music.Type.Daily);
			}

			break;
		default:
			break;
		}
	}

    public void GoReStartGame()
    {
        SceneManager.LoadSceneAsync("Login");
    }

    /// <summary>
    /// 切换场景的时候，Dialog需要做自动关闭动作
    /// </summary>
    private void CheckDialogCloseInSceneChange()
    {
        if (DialogController.instance.current != null)
        {
            DialogController.instance.current.Close();
        }
        DialogController.instance.Release();
    }
}
