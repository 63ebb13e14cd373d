using System.Collections;
using DG.Tweening;
using EventUtil;
using UnityEngine;

/// <summary>
/// The map of levels. It builds, going up the map, a MapSubWorldButton and the MapNormalLevel
/// nodes of every sub-world in the word library, and a MapSpecialLevel at the top end for the
/// levels to come. Progress comes from LevelData; the map scrolls so the current level shows.
/// </summary>
public class MapWorld : MonoBehaviour
{
    public static MapWorld main;

    /// <summary>
    /// Parent of the nodes; moving it scrolls the map.
    /// </summary>
    public Transform content;
    public float levelSpacing = 1.2f;
    public float zigzagWidth = 1.5f;

    private MapNormalLevel currentLevel;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        Build();
        StartCoroutine(ShowCurrentLevel());
    }

    private void Build()
    {
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        WordLib wordLib = AppFacade.Instance.GetDataManager().WordData.WordInfo;
        GameObject subWorldPrefab = Resources.Load<GameObject>("MapSubWorldButton");
        GameObject levelPrefab = Resources.Load<GameObject>("MapNormalLevel");
        int unlockedLevel = levelData.CurrentAbsUnlockLevel - 1;
        int absLevel = 0;
        float y = 0f;
        for (int w = 0; w < wordLib.worldlist.Count; w++)
        {
            for (int s = 0; s < wordLib.worldlist[w].subworldlist.Count; s++)
            {
                SubWorld subWorld = wordLib.worldlist[w].subworldlist[s];
                MapSubWorldButton button = Instantiate(subWorldPrefab, content).GetComponent<MapSubWorldButton>();
                button.name = "SubWorld" + w + "_" + s;
                button.firstLevel = absLevel;
                button.subWorldInfo = subWorld;
                button.text.text = subWorld.gameinfo.levelName;
                button.transform.localPosition = new Vector3(0f, y, 0f);
                y += levelSpacing;
                for (int l = 0; l < subWorld.gamelevellist.Count; l++)
                {
                    MapNormalLevel level = Instantiate(levelPrefab, content).GetComponent<MapNormalLevel>();
                    // Named by the level number the player sees, e.g. "Level13".
                    level.name = "Level" + (absLevel + 1);
                    level.world = w;
                    level.subWorld = s;
                    level.level = l;
                    level.absLevel = absLevel;
                    level.unlockedLevel = unlockedLevel;
                    level.unlockedMapLevel = levelData.UnlockedMapLevel;
                    level.transform.localPosition = new Vector3((float)System.Math.Sin(absLevel) * zigzagWidth, y, 0f);
                    level.Initialize();
                    y += levelSpacing;
                    absLevel++;
                }
            }
        }
        MapSpecialLevel end = Instantiate(Resources.Load<GameObject>("MapSpecialLevel"), content).GetComponent<MapSpecialLevel>();
        end.transform.localPosition = new Vector3(0f, y, 0f);
        end.Initialize();
    }

    /// <summary>
    /// Waits a frame so the map's listeners have started, then scrolls to the current level, names
    /// its world, lights up the levels passed since the map was last shown and, at level 13, starts
    /// the new sub-world guide.
    /// </summary>
    private IEnumerator ShowCurrentLevel()
    {
        yield return null;
        ResetOldPostion(0f);
        if (currentLevel == null)
        {
            yield break;
        }
        WordLib wordLib = AppFacade.Instance.GetDataManager().WordData.WordInfo;
        EventDispatcher.TriggerEvent(GlobalEvents.SubWorldChanged, wordLib.worldlist[currentLevel.world].subworldlist[currentLevel.subWorld]);
        LevelData levelData = AppFacade.Instance.GetDataManager().LevelData;
        if (levelData.UnlockedMapLevel < currentLevel.absLevel)
        {
            foreach (MapNormalLevel level in content.GetComponentsInChildren<MapNormalLevel>())
            {
                if (level.IsUnlockedMapLevel())
                {
                    level.PlayUnlockedAnimation();
                }
            }
            levelData.UnlockedMapLevel = currentLevel.absLevel;
        }
        if (CUtils.Is13LevelAndShowGUid())
        {
            EventDispatcher.TriggerEvent(GlobalEvents.UnlockNewSubword, currentLevel.transform.position);
        }
    }

    /// <summary>
    /// The node of the furthest unlocked level; it calls this from Initialize.
    /// </summary>
    public void SetCurrentLevel(MapNormalLevel level)
    {
        currentLevel = level;
    }

    /// <summary>
    /// Scrolls the map back so the current level is in the middle (the start of the map when every
    /// level is passed).
    /// </summary>
    public void ResetOldPostion(float duration)
    {
        float y = currentLevel != null ? -currentLevel.transform.localPosition.y : 0f;
        content.DOLocalMoveY(y, duration).OnComplete(() =>
        {
            EventDispatcher.TriggerEvent(GlobalEvents.MapCurrentLevelVisible, true);
        });
    }

    public void ShowOrHidenMap(bool show)
    {
        content.gameObject.SetActive(show);
    }
}
