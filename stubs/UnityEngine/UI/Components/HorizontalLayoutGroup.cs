// Stand-in for UnityEngine.UI's HorizontalLayoutGroup (no layout maths).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
