// Stands in for UnityEngine.UI.Selectable: the interactable flag and pressed sprite of a control.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
    }
}
