// Stand-in for UnityEngine.UI's MaskableGraphic (a Graphic that masks may clip; no drawing).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
