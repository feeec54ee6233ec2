// Stand-in for the native dialog SDK behind PluginManager.internalSDk (headless: prints instead of
// showing a system alert).
using UnityEngine;

/// <summary>
/// Native alerts. The stand-in prints "[dialog] &lt;message&gt;" through Debug.Log.
/// </summary>
public class InternalSDK
{
    public void popAlertDialog(string message)
    {
        Debug.Log("[dialog] " + message);
    }
}
