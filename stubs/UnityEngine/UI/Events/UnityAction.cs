// Stand-in for UnityEngine.Events' UnityAction delegate (the listener type of UnityEvent).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
