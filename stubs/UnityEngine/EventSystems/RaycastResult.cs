// Stands in for UnityEngine.EventSystems.RaycastResult: the object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
