/*
 * Base UI panel that, on Start, fills each listed Text with the localized string for its key.
 * Subclasses overriding Start must call the base to keep this.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePanel : MonoBehaviour
{
    public MultiLanguage[] multiLanguage;
    private MapSidebar Mapsidebar;
    public virtual void Start()
    {
        for (int i=0 ; i<multiLanguage.Length ; i++ )
        {
            multiLanguage[i]._Text.text = Language.Get(multiLanguage[i].key);
        }
    }

    public virtual void SetNecessaryElement(MapSidebar mapsidebar)
    {
        this.Mapsidebar = mapsidebar;
    }

    protected virtual void OnDestroy()
    {
    }
}
