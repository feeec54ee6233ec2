using UnityEngine;

/// <summary>
/// Marks the root of the 2D layer; the armatures of a scene sit under the object that carries it
/// (ImageLoadSetting collects them from here).
/// </summary>
public class Native2DLayerScaler : MonoBehaviour
{
}
