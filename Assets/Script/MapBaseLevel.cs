/*
 * Base for map level markers: Start tags the object "MapLevel", and pointer clicks are routed to
 * the virtual OnClick, which subclasses override along with Initialize and OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapBaseLevel : MonoBehaviour, IPointerClickHandler {

    public Sprite solvedSprite;
    public Sprite currentSprite;
    public Sprite lockedSprite;

	virtual public void Start () {
        this.gameObject.tag = "MapLevel";
	}

    virtual public void OnDestroy()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    virtual public void OnClick()
    {
    }

    virtual public void Initialize()
    {
    }
}
