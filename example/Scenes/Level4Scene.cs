// The "Level4" scene: the slime armature ("slime" and "z" slots with one frame "slime<i>" per shape sprite, two
// a shape; "root" bones with colliders and joints), the hit shapes "shape<i>" under "slimeShapes" (on top of the
// bones), the seven interactions' objects, the stretch hands "LeftHand"/"RightHand", the indicators, hit
// particles, the two stories, the background frames (one per three shapes) and the level canvas.
using System.Collections.Generic;
using Bone2D;
using Level4;
using UnityEngine;

/// <summary>
/// Builds the Level4 page and view, then a slime armature whose two slots share eighteen frames, a
/// root of seven rigidbody bones jointed to the centre, and eighteen hit shapes. It then adds the
/// objects for the click, squish, press, stretch, sticky and slice interactions, handing the slime
/// armature to each one that has a field for it. Indicators start hidden, and the particles and
/// stories hang on the view. Every per-shape count is derived from ShapeCount.
/// </summary>
public static class Level4Scene
{
    /// <summary>
    /// Nine shapes give 18 slime frames and 18 hit shapes, 9 pinch frames and 27 stick frames.
    /// </summary>
    const int ShapeCount = 9;

    public static void Build()
    {
        LevelKit.Page<LevelPageManager>("Level4Page");
        var view = LevelKit.View<GameViewController>();
        Builder.Add<SpriteLayerInputManager>(view);
        // The background frames load Art/bg0, Art/bg1 and Art/bg2.
        Builder.Add<DisplaySpriteFrames>(view.bg).frames = Frames("bg", 3);
        Transform c = view.container;

        string sprites = Names("slime", ShapeCount * 2);
        var slime = view.mainArmature = Builder.Armature("slimeArmature", c, 0, -0.5f, "slime:" + sprites, "z:" + sprites);
        var root = Builder.Node("root", slime.transform);
        // The centre bone sits at the root's origin. The six ring bones sit at radius 1.2 in 60°
        // steps (for example, i = 1 is at about (0.6, 1.04)) and are spring-jointed to it.
        var centre = Bone("bone49_center", root, 0, 0);
        Builder.Add<DistanceJoint2D>(centre);
        for (int i = 0; i < 6; i++)
        {
            Builder.Add<SpringJoint2D>(Bone("bone" + (i + 1), root, 1.2f * Mathf.Cos(i * Mathf.PI / 3), 1.2f * Mathf.Sin(i * Mathf.PI / 3))).connectedBody = centre;
        }

        view.slimeShapes = Builder.Add<DisplayGameObjects>(Builder.Node("slimeShapes", c, 0, -0.5f));
        // Each of the 18 shapes gets a 1.5 circle, a Rigidbody2D and a disabled SpriteDrag.
        for (int i = 0; i < ShapeCount * 2; i++)
        {
            var shape = Builder.Node("shape" + i, view.slimeShapes.transform);
            Builder.Circle(shape, 1.5f);
            Builder.Add<Rigidbody2D>(shape);
            Builder.Add<SpriteDrag>(shape).enabled = false;
        }

        var click = view.slimeInteraction1Click = Builder.Add<SlimeClick>(Builder.Node("SlimeClick", c, 0, -0.5f));
        click.slimeArmature = slime;
        // 2.5 plus 7.68 puts the click hand at x 10.18.
        click.clickHand = Builder.Sprite("clickHand", click.transform, 2.5f + 7.68f, 1.5f).transform;
        click.holePrefab = Builder.Sprite("hole", click.transform).transform;
        click.holePrefab.gameObject.SetActive(false);

        var squish = view.slimeInteraction3Squish = Builder.Add<SlimeSquish>(Builder.Node("SlimeSquish", c, 0, -0.5f));
        squish.slimeArmature = slime;
        squish.squishHand = Builder.Armature("squishHand", squish.transform, 0, 0, "pinch:" + Names("pinch", ShapeCount));

        var press = view.slimeInteraction4Press = Builder.Add<SlimePress>(Builder.Node("SlimePress", c, 0, -0.5f));
        press.slimeArmature = slime;
        press.moveParticle = Builder.Particle("moveParticle", press.transform);
        // The press circle, radius 0.8, starts disabled.
        Builder.Circle(press, 0.8f).enabled = false;

        // side takes -1 and then 1, putting LeftHand at x -3.2 and RightHand at 3.2. Each hand is
        // limited to offsets between -2.5 and 2.5 and gets a 1 by 1 box.
        for (int side = -1; side <= 1; side += 2)
        {
            var hand = Builder.Add<SlimeHand>(Builder.Sprite(side < 0 ? "LeftHand" : "RightHand", c, 3.2f * side, -0.5f));
            hand.minOffset = -2.5f;
            hand.maxOffset = 2.5f;
            Builder.Box(hand, 1, 1);
            if (side < 0) view.slimeInteraction5StretchLeftHand = hand; else view.slimeInteraction5StretchRightHand = hand;
        }

        var sticky = view.slimeInteraction6Sticky = Builder.Add<SlimeSticky>(Builder.Node("SlimeSticky", c, 0, -0.5f));
        sticky.slimeArmature = slime;
        sticky.stickyHand = Builder.Armature("stickyHand", sticky.transform, 0, 0, "stick:" + Names("stick", ShapeCount * 3));

        var slice = view.slimeInteraction7Slice = Builder.Add<SlimeSlice>(Builder.Node("SlimeSlice", c, 0, -0.5f));
        slice.slimeArmature = slime;
        Builder.Circle(slice, 0.8f).enabled = false;
        Builder.Add<Rigidbody2D>(slice);

        view.handIndicator = Builder.Sprite("handIndicator", c, -2.2f, -0.5f).gameObject;
        view.rollIndicator = Builder.Sprite("rollIndicator", c, 0, 1.5f).gameObject;
        view.handIndicator.SetActive(false);
        view.rollIndicator.SetActive(false);
        view.hitParticle1 = Builder.Particle("hitParticle1", view.transform);
        view.hitParticle2 = Builder.Particle("hitParticle2", view.transform);
        view.hitParticle3 = Builder.Particle("hitParticle3", view.transform);
        view.hitParticle4 = Builder.Particle("hitParticle4", view.transform);
        view.finishStory = LevelKit.Story<LevelFinishStory>(view.transform, -5, -1.5f);
        view.story = LevelKit.Story<LevelStartStory>(view.transform, -5, 1);

        LevelKit.Canvas<GameUIController>();
    }

    /// <summary>
    /// Returns the bone's Rigidbody2D so the ring springs can connect to the centre bone's body.
    /// Each bone gets a 0.3 circle.
    /// </summary>
    static Rigidbody2D Bone(string name, Transform root, float x, float y)
    {
        var bone = Builder.Node(name, root, x, y);
        Builder.Circle(bone, 0.3f);
        return Builder.Add<Rigidbody2D>(bone);
    }

    /// <summary>
    /// Names are zero-based, so Names("pinch", 3) is "pinch0,pinch1,pinch2".
    /// </summary>
    static string Names(string prefix, int count)
    {
        var names = new string[count];
        for (int i = 0; i < count; i++)
        {
            names[i] = prefix + i;
        }
        return string.Join(",", names);
    }

    /// <summary>
    /// Each name becomes a load from Art/. A missing sprite loads as null and is still added, so
    /// frame indices stay aligned with the names.
    /// </summary>
    static List<Sprite> Frames(string prefix, int count)
    {
        var frames = new List<Sprite>();
        foreach (string name in Names(prefix, count).Split(','))
        {
            frames.Add(Resources.Load<Sprite>("Art/" + name));
        }
        return frames;
    }
}
