// Stands in for DOTween's DOVirtual: DelayedCall, a tween that only waits and then calls back.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Tween(null, delay).OnComplete(callback);
        }
    }
}
