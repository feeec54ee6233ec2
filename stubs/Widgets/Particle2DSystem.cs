// Stand-in for the Particle2DSystem widget (a 2D particle effect; nothing drawn headless).
using UnityEngine;

public class Particle2DSystem : MonoBehaviour
{
    /// <summary>True once Play has started the effect.</summary>
    public bool isPlaying { get; private set; }

    /// <summary>(Re)starts the effect.</summary>
    public void Play()
    {
        isPlaying = true;
    }
}
