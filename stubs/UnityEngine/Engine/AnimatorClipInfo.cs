// Stands in for UnityEngine.AnimatorClipInfo: the clip an animator is playing.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }
}
