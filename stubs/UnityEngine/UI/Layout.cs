// Stands in for UnityEngine.UI's canvas and layout helpers: CanvasScaler, GraphicRaycaster, ContentSizeFitter, HorizontalLayoutGroup (settings only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    /// <summary>Switched off, the pointer cannot reach the objects below it (see PointerInput).</summary>
    public class GraphicRaycaster : UIBehaviour { }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode verticalFit;
    }

    public class HorizontalLayoutGroup : UIBehaviour { }
}
