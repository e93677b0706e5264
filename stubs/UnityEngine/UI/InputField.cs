// Stands in for UnityEngine.UI.InputField: the text the player typed.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
