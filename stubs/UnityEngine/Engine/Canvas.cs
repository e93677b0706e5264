// Stands in for UnityEngine.Canvas: the root of a UI tree and its sorting settings.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
