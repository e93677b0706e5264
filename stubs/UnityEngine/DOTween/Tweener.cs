// Stands in for DOTween's Tweener: a tween that moves a Vector3 (a scale or rotation) from its value at the start to an end value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly bool shortestAngles;
        Vector3 startValue;
        Vector3 change;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool shortestAngles)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.shortestAngles = shortestAngles;
        }

        protected override void Startup()
        {
            startValue = getter();
            change = endValue - startValue;
            if (shortestAngles)
            {
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
        }

        protected override void Apply(float eased)
        {
            // Any ease but Linear moves as OutQuad here, t·(2−t) from Tween.Tick, unlike DOTween's
            // many curves.
            setter(startValue + change * eased);
        }

        static float Shortest(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }
}
