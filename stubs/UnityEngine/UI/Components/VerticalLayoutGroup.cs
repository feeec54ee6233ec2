// Stand-in for UnityEngine.UI's VerticalLayoutGroup (no layout maths).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
