// Stands in for UnityEngine.AnimationClip: a blank placeholder with a name.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
