/*
 * Keeps one login background object alive across scene loads. Its children are shown only while
 * the Login or Init scene is loaded. It plays the Spine "appear" animation when the StartSpine
 * event fires.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EventUtil;
using Spine.Unity;
public class LoginBgController : MonoBehaviour {

    public SkeletonAnimation animator;
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {
        EventDispatcher.AddEventListener(GlobalEvents.StartSpine, SpineStart);
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

	void OnDestroy ()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.StartSpine, SpineStart);
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene,LoadSceneMode mode)
    {
        SetChildActive(scene.name == "Login" || scene.name == "Init");
    }

    void SetChildActive(bool active)
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }

    void SpineStart()
    {
        string key = "appear";
        // Track 1 with loop false plays the animation once and leaves track 0 unchanged.
        animator.AnimationState.SetAnimation(1, key, false);
    }
}
