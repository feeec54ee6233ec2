// The widgets' prefabs: GameIndicatior's markers and effects, the finish page's magic burst, the
// bubble and foam pieces the Widgets page's bubble game and foam tools copy, and level 2's hidden items.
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

public static class HiddenItems
{
    /// <summary>
    /// The hidden-items panel over level 2's canvas, its background taking taps: a hint button, a slot
    /// per item (its "Found" mark hidden), counters, and the items hidden along the top of the scene.
    /// </summary>
    public static HiddenSelectUI Place(int count)
    {
        var panel = Builder.Add<HiddenSelectUI>(Builder.Image("HiddenPanel", GameObject.FindWithTag("Canvas").transform, 400, 250, 400, 150));
        panel.promptInterval = 2;
        panel.btnPrompt = Builder.Image("PromptBtn", panel.transform, -150, 0);
        Builder.Add<UITouchScale>(panel.btnPrompt);
        panel.hiddContent = Builder.Rect("Slots", panel.transform);
        panel.targetHiddContent = Builder.Node("HiddenItems", null);
        for (int i = 0; i < count; i++)
        {
            Builder.Rect("Found", Builder.Rect("Slot" + i, panel.hiddContent, 60 * i)).localScale = Vector3.zero;
            var item = Builder.Sprite("Item" + i, panel.targetHiddContent, i - 3, 2.5f);
            Builder.Box(item, 0.8f, 0.8f);
            Builder.Add<DisplaySpriteFrames>(item).frames.AddRange(new[] { item.sprite, Resources.Load<Sprite>("Art/Found") });
        }
        panel.hintParticle = Builder.Add<Particle2DSystem>(Builder.Node("Hint", null));
        panel.countText = Builder.Text("Count", panel.transform, 100, 0, "0");
        panel.totalText = Builder.Text("Total", panel.transform, 160, 0);
        Builder.Add<SpriteLayerInputManager>(Builder.Node("Input", null)).messageReceiver = panel.gameObject;
        Headless.Step();
        return panel;
    }
}
