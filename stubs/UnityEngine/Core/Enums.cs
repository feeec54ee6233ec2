// Stand-in for small UnityEngine enums (SendMessageOptions, HideFlags, NetworkReachability).
using System;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideAndDontSave = 61
    }

    /// <summary>
    /// Unlike Unity, this enum has no ReachableViaCarrierDataNetwork member.
    /// </summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
