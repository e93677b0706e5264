// Stands in for UnityEngine.UI.RawImage: the texture a picture shows.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
