// Stand-in for UnityEngine.EventSystems' AbstractEventData and BaseEventData.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity, no used flag or event system is kept here.
    /// </summary>
    public abstract class AbstractEventData
    {
        public virtual void Reset()
        {
        }
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
