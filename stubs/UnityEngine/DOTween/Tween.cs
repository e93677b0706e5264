// Stands in for DOTween's Tween: a timed action that the frame loop (Engine.OnFrame) moves on, completing with its callback; Engine.OnReset drops them all.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            Engine.OnFrame += Tick;
            Engine.OnReset += running.Clear;
        }

        readonly UnityEngine.Object target;
        readonly float duration;
        float elapsed;
        bool started;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            running.Add(this);
        }

        // Reads the start value on the tween's first frame, as DOTween does.
        protected virtual void Startup()
        {
        }

        protected virtual void Apply(float eased)
        {
        }

        static void Tick(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!running.Contains(tween))
                {
                    continue;
                }
                // A tween whose target was destroyed is killed without completing.
                if (!ReferenceEquals(tween.target, null) && tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.Startup();
                }
                tween.elapsed += deltaTime;
                bool done = tween.elapsed >= tween.duration - 0.0001f;
                float t = done ? 1f : tween.elapsed / tween.duration;
                tween.Apply(tween.ease == Ease.Linear ? t : t * (2f - t));
                if (done)
                {
                    running.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }
}
