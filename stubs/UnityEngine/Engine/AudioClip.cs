// Stands in for UnityEngine.AudioClip: a blank placeholder sound with a name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
