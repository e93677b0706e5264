// Stands in for DOTween's RotateMode: Fast takes the shortest way to the angles, FastBeyond360 turns all the way.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}
