// The shop (IapPopUp): its item buttons (the three paid items carry an armature that greys out
// with them), restore, the reward video, the store entry and the close button.
using UnityEngine;

public static class IapPopUpPrefab
{
    public const string Path = "IapPopUp";

    public static GameObject Build()
    {
        var bg = Builder.Image(Path, null, 0, 0, 1280, 720);
        var shop = Builder.Add<IapPopUp>(bg);
        var t = shop.transform;
        shop.bg = bg;
        shop.btnFullVersion = Builder.Button("FullVersionBtn", t, -300, 100, shop.OnClickGetFullVersion, 200, 150);
        shop.btnAllLevel = Builder.Button("AllLevelBtn", t, 0, 100, shop.OnClickGetAllLevel, 200, 150);
        shop.btnAllContent = Builder.Button("AllContentBtn", t, 300, 100, shop.OnClickGetAllContent, 200, 150);
        shop.btnNoAds = Builder.Button("NoAdsBtn", t, -300, -100, shop.OnClickGetNoAds, 200, 150);
        shop.btnRestore = Builder.Button("RestoreBtn", t, 0, -100, shop.OnClickRestore, 200, 150);
        shop.btnVideo = Builder.Button("VideoBtn", t, 300, -100, shop.OnClickVideo, 200, 150);
        shop.miniMainShop = Builder.Button("MiniMainShop", t, -520, 280, shop.OnClickStore).GetComponent<UnityEngine.UI.Image>();
        Builder.Button("CloseBtn", t, 540, 280, shop.Close);
        foreach (var button in new[] { shop.btnFullVersion, shop.btnAllContent, shop.btnNoAds })
        {
            Builder.Armature(button.name + "Anim", button.transform, 0, 0, "icon");
        }
        return shop.gameObject;
    }
}
