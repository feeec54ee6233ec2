// Stand-in for DOTween's plug-in options namespace (DG.Tweening.Plugins.Options); the scripts import it but name nothing in it.
namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a tween that takes none.</summary>
    public struct NoOptions
    {
    }
}
