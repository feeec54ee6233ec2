// Stand-in for the Particle2DUGUI widget (a UI particle burst; nothing drawn headless).
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
    /// <summary>True once Play has started a burst.</summary>
    public bool isPlaying { get; private set; }

    /// <summary>(Re)starts the burst.</summary>
    public void Play()
    {
        isPlaying = true;
    }
}
