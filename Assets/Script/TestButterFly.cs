/*
 * Switches the game to butterfly mode at level index 1 and asynchronously loads that mode's scene,
 * replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestButterFly : MonoBehaviour {

    public void EnterButterFlyMode()
    {
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.ButterFly;
        AppFacade.Instance.GetDataManager().LevelData.ButterFlyLevelIndex = 1;
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("ButterFlyGameScene", LoadSceneMode.Single);
    }
}
