// Stands in for UnityEngine's Canvas and CanvasGroup (settings only; CanvasGroup gates clicks, see Selectable and PointerInput).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
