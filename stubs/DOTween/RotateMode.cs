// Stand-in for DOTween's RotateMode enum.
namespace DG.Tweening
{
    public enum RotateMode
    {
        /// <summary>Turns the shortest way to the end angles.</summary>
        Fast,
        /// <summary>Turns by the full amount, so 720 is two turns.</summary>
        FastBeyond360
    }
}
