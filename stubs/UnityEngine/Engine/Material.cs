// Stands in for UnityEngine.Material: a blank placeholder with a name.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
