// Stands in for UnityEngine.UI.Graphic: the colour, material and raycast flag that every UI picture and text shares.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
    }
}
