// Stand-in for DOTween's Ease enum (only the eases the scripts name).
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutQuart,
        InOutQuart,
        OutSine,
        InOutSine,
        InBack,
        OutBack
    }
}
