// Stands in for UnityEngine.UI.CanvasScaler: the reference resolution a canvas is laid out for.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
