// The "PresentPopup" prefab: a full-screen pop-up with three presents under "presents", each a
// button taking the present on offer.
public static class PresentPopupPrefab
{
    public const string Path = "PresentPopup";

    public static UnityEngine.GameObject Build()
    {
        var popup = Builder.Add<PresentPopupController>(Builder.Image(Path, null, 0, 0, 1280, 720));
        popup.presents = Builder.Rect("presents", popup.transform, 0, 0, 300, 300);
        for (int i = 1; i <= 3; i++)
        {
            Builder.Button("Present" + i, popup.presents, 0, 0, popup.OnPresentClick, 250, 250);
        }
        return popup.gameObject;
    }
}
