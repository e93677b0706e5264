// Stands in for UnityEngine.Animator: remembers the state last played and its bool parameters; the current clip is named after that state ("" before any).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly AnimationClip clip = new AnimationClip();

        public void Play(string stateName)
        {
            clip.name = stateName;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = clip } };
        }
    }
}
