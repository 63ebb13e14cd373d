/*
 * Shows a background texture by cross-fading between two stacked RawImage canvas groups, and
 * attaches any particle effect configured for that background. Start picks a name from level data
 * and shows it at once without a fade. Later names arrive through the BackgroundChanged event and
 * fade in. currentUrl holds the latest requested texture so that late loads can be dropped.
 * currentGroup records which group is on top, and each new texture goes into the other group.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Events;

public class BackgroundChanger : MonoBehaviour
{
    public CanvasGroup canvasGroupOne;
    public CanvasGroup canvasGroupTwo;
    public CanvasGroup currentGroup;

    private Tweener tweenerOne;
    private Tweener tweenerTwo;
    private RawImage imageOne;
    private RawImage imageTwo;
    private GameObject particle;
    private string currentUrl;

    void Start ()
    {
        imageOne = canvasGroupOne.GetComponent<RawImage> ();
        imageTwo = canvasGroupTwo.GetComponent<RawImage> ();
        // In PlayScene at world 0, sub-world 0, level 4 the name is "1_1_5"; at world 1, sub-world
        // 2 it is "2_3". Other scenes use the unlocked world and sub-world instead.
        var activeScene = SceneManager.GetActiveScene ().name;
        int worldId, subWorldId, levelId;
        if (activeScene == "PlayScene") {
            worldId = AppFacade.Instance.GetDataManager ().LevelData.CurrentWorld;
            subWorldId = AppFacade.Instance.GetDataManager ().LevelData.CurrentSubWorld;
            levelId = AppFacade.Instance.GetDataManager ().LevelData.CurrentLevel;
            if (worldId == 0 && subWorldId == 0) {
                OnBackgroundChangedStart (string.Format ("{0}_{1}_{2}", worldId + 1, subWorldId + 1, levelId + 1));
            } else {
                OnBackgroundChangedStart (string.Format ("{0}_{1}", worldId + 1, subWorldId + 1));
            }
        } else {
            worldId = AppFacade.Instance.GetDataManager ().LevelData.UnlockedWorld;
            subWorldId = AppFacade.Instance.GetDataManager ().LevelData.UnlockedSubWorld;
            OnBackgroundChangedStart (string.Format ("{0}_{1}", worldId + 1, subWorldId + 1));
        }
        // Added after the first request and removed in OnDestroy, so the dispatcher stops calling
        // into this object once it is destroyed.
        EventUtil.EventDispatcher.AddEventListener<string, System.Action>(GlobalEvents.BackgroundChanged, OnBackgroundChanged);
    }

    void OnDestroy ()
    {
        EventUtil.EventDispatcher.RemoveEventListener<string, System.Action>(GlobalEvents.BackgroundChanged, OnBackgroundChanged);
    }

    void OnBackgroundChanged (string name, System.Action fadeComplete)
    {
        if (AppFacade.Instance.GetDataManager ().ListBackgroundData == null)
            return;

        // Overwriting currentUrl turns any earlier load still pending into a stale one, which
        // OnTextureLoaded then ignores. Textures are requested at 1280x720.
        currentUrl = AppFacade.Instance.GetDataManager ().ListBackgroundData.GetUrlByBackgroundName (name);
        AppFacade.Instance.GetResourceManager ().LoadTexture (currentUrl, OnTextureLoaded, 1280, 720, true);
    }

    private void OnTextureLoaded (string url, Texture2D texture)
    {
        // Drops a texture that arrives for an older request, so a slow earlier load cannot replace
        // a newer background.
        if (url != currentUrl)
            return;
        // Kill stops the earlier fade without running its OnComplete. Otherwise that callback
        // could zero the alpha of the group about to be filled and clear its texture.
        if (tweenerOne != null)
            tweenerOne.Kill ();
        if (tweenerTwo != null)
            tweenerTwo.Kill ();

        // The new texture goes into the hidden group, which moves to the last sibling so it draws
        // on top and fades from 0 to 1 over one second. The old group is then hidden and cleared.
        // currentGroup switches at once, so the next load targets the other group.
        if (currentGroup == canvasGroupOne) {
            if (imageTwo == null)
                return;
            imageTwo.texture = texture;
            canvasGroupTwo.alpha = 0;
            canvasGroupTwo.transform.SetAsLastSibling ();
            tweenerTwo = canvasGroupTwo.DOFade (1, 1).OnComplete (() =>
            {
                canvasGroupOne.alpha = 0;
                imageOne.texture = null;
            });
            currentGroup = canvasGroupTwo;
        } else {
            if (imageOne == null)
                return;
            imageOne.texture = texture;
            canvasGroupOne.alpha = 0;
            canvasGroupOne.transform.SetAsLastSibling ();
            tweenerOne = canvasGroupOne.DOFade (1, 1).OnComplete (() =>
            {
                canvasGroupTwo.alpha = 0;
                imageTwo.texture = null;
            });
            currentGroup = canvasGroupOne;
        }

        if (AppFacade.Instance.GetDataManager ().ListBackgroundData == null)
            return;

        var backgroundName = AppFacade.Instance.GetDataManager ().ListBackgroundData.GetNameByBackgroundUrl (url);


        // The old effect is destroyed before the lookup, so a background with no configured effect
        // is left with none.
        if (particle != null) {
            Destroy (particle);
            particle = null;
        }

        //Main Screen Particle Effect

        var param = AppFacade.Instance.GetDataManager ().ListBackgroundEffectData.GetEffectNameByLevelId (backgroundName);
        if (string.IsNullOrEmpty(param))
            return;

        // The asset path is "bgeffect/<effect name>", and the effect name also serves as the asset
        // name.
        string path = string.Format ("{0}/{1}", "bgeffect", param);
        var particleGo = AppFacade.Instance.GetResourceManager ().LoadLocalAsset<GameObject> (path, param);
        if (particleGo != null) {
            // The effect is parented to this object with zero position and rotation and unit
            // scale, so it sits exactly on the background.
            particle = Instantiate (particleGo, transform);
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localEulerAngles = Vector3.zero;
            particle.transform.localScale = Vector3.one;
        }
    }

    void OnBackgroundChangedStart (string name)
    {
        if (AppFacade.Instance.GetDataManager ().ListBackgroundData == null)
            return;

        currentUrl = AppFacade.Instance.GetDataManager ().ListBackgroundData.GetUrlByBackgroundName (name);
        AppFacade.Instance.GetResourceManager ().LoadTexture (currentUrl, OnTextureLoadedStart, 1280, 720, true);
    }

    /// <summary>
    /// Behaves like OnTextureLoaded, but swaps the two groups at once by setting their alphas, with
    /// no fade and no stale-url check.
    /// </summary>
    private void OnTextureLoadedStart (string url, Texture2D texture)
    {
        if (tweenerOne != null)
            tweenerOne.Kill ();
        if (tweenerTwo != null)
            tweenerTwo.Kill ();

        if (currentGroup == canvasGroupOne) {
            if (imageTwo == null)
                return;
            imageTwo.texture = texture;
            canvasGroupOne.alpha = 0;
            canvasGroupTwo.alpha = 1;
            canvasGroupTwo.transform.SetAsLastSibling ();
            currentGroup = canvasGroupTwo;
        } else {
            if (imageOne == null)
                return;
            imageOne.texture = texture;
            canvasGroupTwo.alpha = 0;
            canvasGroupOne.alpha = 1;
            canvasGroupOne.transform.SetAsLastSibling ();
            currentGroup = canvasGroupOne;
        }

        if (AppFacade.Instance.GetDataManager ().ListBackgroundData == null)
            return;

        var backgroundName = AppFacade.Instance.GetDataManager ().ListBackgroundData.GetNameByBackgroundUrl (url);

        if (particle != null) {
            Destroy (particle);
            particle = null;
        }

        //Main Screen Particle Effect

        var param = AppFacade.Instance.GetDataManager ().ListBackgroundEffectData.GetEffectNameByLevelId (backgroundName);
        if (string.IsNullOrEmpty (param))
            return;

        string path = string.Format ("{0}/{1}", "bgeffect", param);
        var particleGo = AppFacade.Instance.GetResourceManager ().LoadLocalAsset<GameObject> (path, param);
        if (particleGo != null) {
            particle = Instantiate (particleGo, transform);
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localEulerAngles = Vector3.zero;
            particle.transform.localScale = Vector3.one;
        }
    }
}
