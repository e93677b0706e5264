// Stands in for UnityEngine.UI.Text: the string a label shows.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
