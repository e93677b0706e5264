// Stands in for UnityEngine.Texture: the size of a picture.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }
}
