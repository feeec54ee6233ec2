// The slime-interaction popup: seven ToolIconButtons "btn_1".."btn_7" (sibling order = interaction) under
// "Btns", each with idle/selected frames; btn_4 sits in the middle (it never moves back from the centre) and
// the others ring it. Its Next is the level canvas's NextBtn. The panel leaves that button uncovered.
using System.Collections.Generic;
using UnityEngine;

public static class SlimeInteractionChoosePopupPrefab
{
    public const string Path = "SlimeInteractionChoosePopup";

    public static GameObject Build()
    {
        var popup = Builder.Add<ChooseSlimeInteractionPopupConrtoller>(Builder.Image(Path, null, 0, 0, 900, 620));
        popup.btnsParent = Builder.Rect("Btns", popup.transform, 0, 0, 0, 0);
        for (int i = 1; i <= 7; i++)
        {
            float angle = (i < 4 ? i - 1 : i - 2) * Mathf.PI / 3;
            bool centre = i == 4;
            var icon = Builder.Image("btn_" + i, popup.btnsParent, centre ? 0 : 300 * Mathf.Sin(angle), centre ? 0 : 200 * Mathf.Cos(angle), 150, 150);
            Builder.Add<ToolIconButton>(icon);
            Builder.Add<DisplaySpriteFrames>(icon).frames = new List<Sprite> { icon.sprite, Resources.Load<Sprite>("Art/btn_" + i + "_on") };
        }
        popup.smallParticle = Builder.Particle("SmallParticle", popup.transform);
        return popup.gameObject;
    }
}
