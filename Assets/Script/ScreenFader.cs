using UnityEngine.SceneManagement;

/// <summary>
/// Scene change for CUtils.LoadScene with useScreenFader; there is no fade picture, so it loads
/// the scene at once.
/// </summary>
public class ScreenFader : MonoSingleton<ScreenFader>
{
    public static ScreenFader instance
    {
        get { return Instance; }
    }

    public void GotoScene(int sceneIndex)
    {
        SceneManager.LoadSceneAsync(sceneIndex);
    }

    public void GotoScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
}
