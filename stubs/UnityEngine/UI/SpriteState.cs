// Stands in for UnityEngine.UI.SpriteState: the sprite a control shows while pressed.
namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }
}
