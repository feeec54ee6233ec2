using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a second-bar icon group at run time, shaped like the hand-made ones: a vertical layout
/// group with a ToggleGroup, named with the five-character suffix "Icons" (which the "OnChange..."
/// and "On...Confirmed" handler names strip), holding one icon per sprite, each with an Image, a
/// Toggle in the group and a ToolIconButton.
/// </summary>
public static class DyIcons
{
    [Serializable]
    public class DyIconsConfig
    {
        /// <summary>
        /// The group is named iconsName + "Icons", so its handlers are "OnChange" + iconsName and
        /// "On" + iconsName + "Confirmed".
        /// </summary>
        public string iconsName;

        /// <summary>
        /// Keys into cachedSprites, one icon each, in this order; an icon is named after the last
        /// part of its key.
        /// </summary>
        public string[] spriteKeys;

        public Vector2 iconSize = new Vector2(150, 150);
        public float spacing = 10;

        [NonSerialized]
        public Dictionary<string, Sprite> cachedSprites;
    }

    const string Suffix = "Icons";

    /// <summary>
    /// Creates the group under parent (it may be null) and returns its GameObject.
    /// </summary>
    public static GameObject CreateIcons(DyIconsConfig config, Transform parent)
    {
        GameObject group = new GameObject(config.iconsName + Suffix, typeof(RectTransform));
        RectTransform groupRect = group.GetComponent<RectTransform>();
        groupRect.SetParent(parent, false);
        groupRect.localScale = Vector3.one;

        VerticalLayoutGroup layout = group.AddComponent<VerticalLayoutGroup>();
        layout.spacing = config.spacing;
        ToggleGroup toggleGroup = group.AddComponent<ToggleGroup>();
        toggleGroup.allowSwitchOff = false;

        string[] keys = config.spriteKeys != null ? config.spriteKeys : new string[0];
        float height = keys.Length * config.iconSize.y + Mathf.Max(0, keys.Length - 1) * config.spacing;
        groupRect.sizeDelta = new Vector2(config.iconSize.x, height);

        for (int i = 0; i < keys.Length; i++)
        {
            string key = keys[i];
            GameObject icon = new GameObject(key.Substring(key.LastIndexOf('/') + 1), typeof(RectTransform));
            RectTransform iconRect = icon.GetComponent<RectTransform>();
            iconRect.SetParent(groupRect, false);
            iconRect.localScale = Vector3.one;
            iconRect.sizeDelta = config.iconSize;
            // Top to bottom, as the vertical layout places them.
            iconRect.anchoredPosition = new Vector2(0, height * 0.5f - config.iconSize.y * 0.5f - i * (config.iconSize.y + config.spacing));

            Image image = icon.AddComponent<Image>();
            Sprite sprite = null;
            if (config.cachedSprites == null || !config.cachedSprites.TryGetValue(key, out sprite))
            {
                Debug.LogWarning("DyIcons: no cached sprite \"" + key + "\"");
            }
            image.sprite = sprite;

            Toggle toggle = icon.AddComponent<Toggle>();
            toggle.group = toggleGroup;
            toggle.isOn = false;

            icon.AddComponent<ToolIconButton>();
        }
        return group;
    }
}
