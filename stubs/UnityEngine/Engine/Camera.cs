// Stands in for UnityEngine.Camera: a scene camera (nothing is rendered here).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
