// Stands in for UnityEngine.SpriteRenderer: the sprite a scene object shows.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }
}
