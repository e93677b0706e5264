// Stands in for UnityEngine.UI.LayoutGroup: the base of the components that arrange a parent's children.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
    }
}
