// Stand-in only (no Unity counterpart): feeds the host's clicks and drags to the pointer handlers, as Unity's input module would.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>
        /// Pointer down, up and click, each to the first object up from go that handles it. False when the
        /// pointer cannot reach go (inactive, under a CanvasGroup that blocks no raycasts or a disabled
        /// GraphicRaycaster, or its BoxCollider is off) or nothing takes the click.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (!Reachable(go))
            {
                return false;
            }
            var data = new PointerEventData { position = go.transform.position, clickCount = 1 };
            data.pressPosition = data.position;
            data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            ExecuteHierarchy<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            return ExecuteHierarchy<IPointerClickHandler>(go, h => h.OnPointerClick(data)) != null;
        }

        /// <summary>
        /// Down and begin-drag on the first object, then enter and drag on each next one (the previous one
        /// gets exit), then up and end-drag on the last; the position follows each object's position.
        /// </summary>
        public static void Drag(IList<GameObject> path)
        {
            GameObject first = path[0];
            var data = new PointerEventData { position = first.transform.position, pointerEnter = first };
            data.pressPosition = data.position;
            data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(first, h => h.OnPointerDown(data));
            data.pointerDrag = ExecuteHierarchy<IBeginDragHandler>(first, h => h.OnBeginDrag(data));
            for (int i = 1; i < path.Count; i++)
            {
                GameObject go = path[i];
                Vector2 pos = go.transform.position;
                data.delta = pos - data.position;
                data.position = pos;
                ExecuteHierarchy<IPointerExitHandler>(data.pointerEnter, h => h.OnPointerExit(data));
                data.pointerEnter = go;
                ExecuteHierarchy<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
                ExecuteHierarchy<IDragHandler>(go, h => h.OnDrag(data));
            }
            GameObject last = path[path.Count - 1];
            ExecuteHierarchy<IPointerUpHandler>(last, h => h.OnPointerUp(data));
            ExecuteHierarchy<IEndDragHandler>(last, h => h.OnEndDrag(data));
        }

        static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            var collider = go.GetComponent<BoxCollider>();
            if (collider != null && !collider.enabled)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                var raycaster = t.GetComponent<UnityEngine.UI.GraphicRaycaster>();
                if ((group != null && group.enabled && !group.blocksRaycasts) || (raycaster != null && !raycaster.enabled))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Runs the handler on the first object up from go with an active, enabled T; returns that object.</summary>
        static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                bool found = false;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    if (c is T handler && t.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                    {
                        found = true;
                        try
                        {
                            call(handler);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                if (found)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
