// Builder toolkit for the host's scenes and prefabs: plain objects with the names, tags, components
// and field values the scripts look up. Art is the engine stand-in's blank placeholder. UI objects sit
// under a canvas scaled 0.01, so their positions and sizes are pixels; scene-layer objects use world
// units (100 px).
using System;
using Bone2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Builder
{
    public static Camera Camera()
    {
        var go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        var camera = go.GetComponent<Camera>();
        camera.orthographicSize = 3.6f;
        return camera;
    }

    /// <summary>
    /// A full-screen canvas at the world origin, tagged "Canvas" unless told otherwise.
    /// </summary>
    public static RectTransform Canvas(string name = "Canvas", string tag = "Canvas")
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Canvas));
        go.tag = tag;
        var rect = (RectTransform)go.transform;
        rect.localScale = Vector3.one * 0.01f;
        rect.sizeDelta = new Vector2(1280, 720);
        return rect;
    }

    public static Transform Node(string name, Transform parent, float x = 0, float y = 0)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(w, h);
        return rect;
    }

    /// <summary>
    /// A UI image that takes the pointer.
    /// </summary>
    public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var image = Rect(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
        image.sprite = Resources.Load<Sprite>("Art/" + name);
        return image;
    }

    public static Button Button(string name, Transform parent, float x, float y, UnityAction onClick, float w = 100, float h = 100)
    {
        var button = Image(name, parent, x, y, w, h).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Text Text(string name, Transform parent, float x = 0, float y = 0, string text = "")
    {
        var label = Rect(name, parent, x, y, 300, 60).gameObject.AddComponent<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    /// <summary>
    /// A scene-layer sprite at a local position in world units.
    /// </summary>
    public static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        var renderer = Node(name, parent, x, y).gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = Resources.Load<Sprite>("Art/" + name);
        return renderer;
    }

    public static BoxCollider2D Box(Component on, float w, float h)
    {
        var box = on.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    public static CircleCollider2D Circle(Component on, float radius)
    {
        var circle = on.gameObject.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        return circle;
    }

    /// <summary>
    /// A one-shot particle burst lasting `duration` seconds.
    /// </summary>
    public static ParticleSystem Particle(string name, Transform parent, float duration = 1f)
    {
        var particle = Node(name, parent).gameObject.AddComponent<ParticleSystem>();
        var main = particle.main;
        main.duration = duration;
        main.loop = false;
        return particle;
    }

    /// <summary>
    /// An armature with its slots under "slots"; each spec is "slot" or "slot:frame1,frame2" and
    /// every frame is a sprite child of its slot, the first one shown.
    /// </summary>
    public static Armature Armature(string name, Transform parent, float x, float y, params string[] slots)
    {
        var root = Node(name, parent, x, y);
        var slotsParent = Node("slots", root);
        foreach (string spec in slots)
        {
            string[] parts = spec.Split(':');
            var slotNode = Node(parts[0], slotsParent);
            string[] frames = parts.Length > 1 ? parts[1].Split(',') : new[] { parts[0] };
            foreach (string frame in frames)
            {
                Sprite(frame, slotNode);
            }
            slotNode.gameObject.AddComponent<Slot>();
        }
        return root.gameObject.AddComponent<Armature>();
    }

    public static T Add<T>(Component on, Action<T> init = null) where T : Component
    {
        var component = on.gameObject.AddComponent<T>();
        if (init != null)
        {
            init(component);
        }
        return component;
    }
}
