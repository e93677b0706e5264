// Stands in for UnityEngine.UI.Image: the sprite a picture shows and how much of it is filled.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
        }

        // Sprites here have no pixel size, so the picture keeps its size.
        public void SetNativeSize()
        {
        }
    }
}
