// Stands in for the EventSystem's pointer input: a tap or a drag on an object, delivered as Unity's input module does (no such class in Unity; the host and tests call it).
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        // false (nothing delivered) unless go is active in the hierarchy and its Image, if any, is a raycast target.
        // Else pointer down, up and click, each to the first object up the parent chain from go with an enabled handler.
        public static bool Tap(GameObject go)
        {
            if (!Hit(go))
            {
                return false;
            }
            var data = new PointerEventData { pointerPress = go };
            Over(data, go);
            bool delivered = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            delivered |= Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            delivered |= Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return delivered;
        }

        // Pointer down on go, begin drag, drag over dropOn, pointer up, drop on dropOn's chain, end drag (begin/drag/end to go's chain).
        public static bool Drag(GameObject go, GameObject dropOn)
        {
            if (!Hit(go))
            {
                return false;
            }
            var data = new PointerEventData { pointerPress = go };
            Over(data, go);
            bool delivered = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            delivered |= Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            Over(data, dropOn);
            delivered |= Send<IDragHandler>(go, h => h.OnDrag(data));
            delivered |= Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            delivered |= Send<IDropHandler>(dropOn, h => h.OnDrop(data));
            delivered |= Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return delivered;
        }

        static bool Hit(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Image image = go.GetComponent<Image>();
            return image == null || image.raycastTarget;
        }

        static void Over(PointerEventData data, GameObject go)
        {
            Vector3 p = go.transform.position;
            data.position = new Vector2(p.x, p.y);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
        }

        // As Unity's ExecuteEvents.ExecuteHierarchy: every enabled handler on the first object up the chain that has one.
        static bool Send<T>(GameObject go, Action<T> call) where T : class
        {
            Component first = Handler<T>(go);
            if (first == null)
            {
                return false;
            }
            foreach (T handler in first.gameObject.GetComponents<T>().Where(h => Receives(h as Component)).ToArray())
            {
                call(handler);
            }
            return true;
        }

        static Component Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                Component found = t.gameObject.GetComponents<T>().Select(h => h as Component).FirstOrDefault(Receives);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static bool Receives(Component c)
        {
            return c != null && (!(c is Behaviour b) || (b.enabled && b.gameObject.activeInHierarchy));
        }
    }
}
