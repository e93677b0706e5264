// Stands in for UnityEngine.Texture2D: a picture of a given size (its pixels are not kept).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
