using UnityEngine;

/// <summary>
/// Scene object holding the pools of grid cells and hint effects, made from its prefab fields.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    public Cell cellPrefab;
    public GameObject hintDownEffect;
    public GameObject hintFlyTrailEffect;
    public GameObject multiHintDownEffect;
    public GameObject multiHintEffect;
    public GameObject specificNormalEffect;
    public GameObject specificSelectEffect;

    public SimpleObjectPool<Cell> cellPool;
    public SimpleObjectPool<GameObject> HintDownEffectPool;
    public SimpleObjectPool<GameObject> HintFlyTrailEffectPool;
    public SimpleObjectPool<GameObject> MultiHintDownEffectPool;
    public SimpleObjectPool<GameObject> MultiHintEffectPool;
    public SimpleObjectPool<GameObject> SpecificNormalEffectPool;
    public SimpleObjectPool<GameObject> SpecificSelectEffectPool;

    void Awake()
    {
        instance = this;
        cellPool = new SimpleObjectPool<Cell>(() => Instantiate(cellPrefab, transform));
        HintDownEffectPool = EffectPool(hintDownEffect);
        HintFlyTrailEffectPool = EffectPool(hintFlyTrailEffect);
        MultiHintDownEffectPool = EffectPool(multiHintDownEffect);
        MultiHintEffectPool = EffectPool(multiHintEffect);
        SpecificNormalEffectPool = EffectPool(specificNormalEffect);
        SpecificSelectEffectPool = EffectPool(specificSelectEffect);
    }

    /// <summary>
    /// A recycled effect is hidden and moved back under the pool, so it outlives the cell it
    /// played on.
    /// </summary>
    private SimpleObjectPool<GameObject> EffectPool(GameObject prefab)
    {
        return new SimpleObjectPool<GameObject>(() => Instantiate(prefab, transform), effect =>
        {
            effect.SetActive(false);
            effect.transform.SetParent(transform);
        });
    }
}
