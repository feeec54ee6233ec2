// The widgets' prefabs: GameIndicatior's markers and effects, the finish page's magic burst, and the
// bubble and foam pieces the Widgets page's bubble game and foam tools copy.
using System.Linq;
using UnityEngine;

public static class TapIndicatorPrefab
{
    public const string Path = "TapIndicator";

    public static GameObject Build()
    {
        return Builder.Sprite(Path, null).gameObject;
    }
}

public static class LeanIndicatorPrefab
{
    public const string Path = "LeanIndicator";

    public static GameObject Build()
    {
        return Builder.Sprite(Path, null).gameObject;
    }
}

public static class UGUIStarPrefab
{
    public const string Path = "UGUIStar";

    public static GameObject Build()
    {
        return Builder.Add<Particle2DUGUI>(Builder.Rect(Path, null)).gameObject;
    }
}

public static class EatParticlePrefab
{
    public const string Path = "EatParticle";

    public static GameObject Build()
    {
        return Playing(Path);
    }

    /// <summary>
    /// A one-second burst that plays as soon as a copy of it appears.
    /// </summary>
    public static GameObject Playing(string name)
    {
        var particle = Builder.Particle(name, null);
        var main = particle.main;
        main.playOnAwake = true;
        return particle.gameObject;
    }
}

public static class BubblePrefab
{
    public const string Path = "Bubble";

    /// <summary>
    /// An armature whose "bubble" slot holds the 19 bubble pictures, tapped through its circle.
    /// </summary>
    public static GameObject Build()
    {
        var bubble = Builder.Armature(Path, null, 0, 0, "bubble:" + string.Join(",", Enumerable.Range(0, 19).Select(i => "bubble" + i)));
        Builder.Circle(Builder.Add<SpriteTouch>(bubble), 0.5f);
        return bubble.gameObject;
    }
}

public static class FoamPrefab
{
    public const string Path = "Foam";

    public static GameObject Build()
    {
        return Builder.Sprite(Path, null).gameObject;
    }
}

public static class MagicParticlePrefab
{
    public const string Path = "MagicParticle";

    public static GameObject Build()
    {
        return EatParticlePrefab.Playing(Path);
    }
}
