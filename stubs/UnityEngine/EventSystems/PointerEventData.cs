// Stands in for UnityEngine.EventSystems.PointerEventData: where the pointer is, what is under it and what it pressed.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerPress { get; set; }
    }
}
