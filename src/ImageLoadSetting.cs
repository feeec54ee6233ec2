/*
 * Editor helper that runs in edit mode and prepares armatures for export. StartSearch collects the
 * armatures in the scene. StartSet then gives each one a fresh DynamicAsset pointing at its first
 * material and at a texture path built from the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// 用于动画图片配置，方便导出
[ExecuteInEditMode]
public class ImageLoadSetting : MonoBehaviour
{
    public bool autoLoad;
    // 开始查找
    public bool searchArmature;
    // 开始设置
    public bool startSet;
    // 所有骨骼动画
    public Bone2D.Armature[] armatures;

    void Start()
    {
        name = "[ImageLoadSetting]";
    }

    public void StartSearch()
    {
        // Both methods set their trigger flag back to false, so each flag acts as a one-shot
        // request.
        searchArmature = false;
        // 找到所有骨骼动画
        Native2DLayerScaler n2dscaler  = GameObject.FindObjectOfType<Native2DLayerScaler>();
        armatures = null;
        // Only armatures under the first Native2DLayerScaler found are collected, and they replace
        // any earlier result.
        armatures = n2dscaler.transform.GetComponentsInChildren<Bone2D.Armature>();
    }

    public void StartSet()
    {
        if (armatures == null)
        {
            return;
        }
        if (armatures.Length == 0)
        {
            return;
        }
        startSet = false;
        string sceneName = SceneManager.GetActiveScene().name;

        foreach (Bone2D.Armature arr in armatures)
        {
            // Armatures with more than one material are logged and left unchanged.
            if(arr.textureFrames.materials.Length > 1)
            {
                Debug.Log("动画: " + arr.name + " 的material大于2，跳过，请重新导出动画！");
                continue;
            }

            // Any existing DynamicAsset is removed first, so repeated runs leave a single freshly
            // configured component.
            DynamicAsset da = arr.gameObject.GetComponent<DynamicAsset>();
            if (da)
            {
                DestroyImmediate(da);
            }
            da = null;
            da = arr.gameObject.AddComponent<DynamicAsset>();
            da.replaceMatTexture = true;
            da.material = arr.textureFrames.materials[0];
            //显示地址
            string texName = arr.textureFrames.materials[0].mainTexture.name;
            if (!texName.Contains(".png"))
            {
                texName += ".png";
            }
            // In a scene named Farm with texture cow, the url becomes Resources/Farm/cow.png.
            da.url = "Resources/" + sceneName + "/" + texName;
            da.autoLoad = autoLoad;
        }
    }

    void Update()
    {

    }
}
