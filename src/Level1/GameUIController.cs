/*
 * Extends the base game UI for level 1. Awake readies every tool whose name lacks "Glitter", plus
 * the first child of each ChooseUI entry, for animated showing. ShowUI reveals those ChooseUI
 * children 0.3 s apart after the base show. UnlockToolsAndDecoras also unlocks any
 * CollisionTriggerTool on the tools.
 */
using System.Collections;
using UnityEngine;

namespace Level1
{
    public class GameUIController : BaseGameUIController
    {
        protected override void Awake()
        {
            base.Awake();


            //设置所有工具的初始位置
            foreach (var t in tools)
            {
                //初始化序列帧动画 通过一个统一接口 包括缩小 淡出 等效果
                if (!t.name.Contains("Glitter"))
                {
                    SetupTransform(t);
                }
            }

            foreach (Transform t in transform.Find("ChooseUI"))
            {
                SetupTransform(t.GetChild(0), true);
            }
        }

        public override IEnumerator ShowUI(float delay = 0.0f)
        {
            yield return base.ShowUI(delay);

            yield return new WaitForSeconds(0.3f);
            //显示甜甜圈和决定
            foreach (Transform t in transform.Find("ChooseUI"))
            {
                // With three entries, the last appears 0.3 + 3 × 0.3 = 1.2 s after the base show
                // ends.
                yield return new WaitForSeconds(0.3f);

                ShowTransform(t.GetChild(0), null, true);
            }
        }

        public override void UnlockToolsAndDecoras()
        {
            base.UnlockToolsAndDecoras();

            foreach (var tool in tools)
            {
                CollisionTriggerTool ctt = tool.GetComponent<CollisionTriggerTool>();

                if (ctt)
                {
                    ctt.Unlock();
                }
            }
        }
    }
}
