// Stands in for DOTween's Ease: how a tween's value moves over its time (OutQuad is DOTween's default).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad
    }
}
