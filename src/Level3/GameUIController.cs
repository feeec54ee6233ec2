/*
 * Adds staged show and hide sequences for a group of pour-color tools and a rainbow color-choice
 * panel. Each sequence shows a block layer first and removes it after its last step, stepping
 * items 0.3 seconds apart with coroutines. Showing the pour tools reveals their parent first, and
 * then, from its callback, each tool by name from the view's tool dictionary. Hiding the choice
 * panel hides the unchosen entries, flies the chosen one to the world origin, plays a particle
 * burst there and hands control back through a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Bone2D;

namespace Level3
{
    public class GameUIController : BaseGameUIController
    {
        public RectTransform pourColorsParent;
        public RectTransform chooseColorUI;

        protected override void Awake()
        {
            base.Awake();
            // Tools whose names contain "ColorTool" get the true setup flag and all others get
            // false; pourColorsParent also gets false.
            for (int i = 0; i < tools.Length; i++)
            {
                UGUIDrag tool = tools[i];
                if (tool.name.Contains("ColorTool"))
                {
                    SetupTransform(tool,true);
                }
                else
                {
                    SetupTransform(tool, false);
                }
            }

            SetupTransform(pourColorsParent, false);
        }


        public void ShowPourColorTools()
        {
            BlockLayer.Show("BlockLayer2");
            ShowTransform(pourColorsParent,()=>
            {
                this.StartCoroutine(_ShowPourColorTools());
            },true);
        }

        System.Collections.IEnumerator _ShowPourColorTools()
        {
            for (int i = 1; i <= 5; i++)
            {
                // Builds the keys "1PourColorTool" to "5PourColorTool"; each one must exist in
                // allToolsDic, or the lookup throws.
                string toolName = i + "PourColorTool";
                //从容器中找
                ShowTransform(LevelPageManager.Instance.gameViewController.allToolsDic[toolName],null,true);
                yield return new WaitForSeconds(0.3f);
            }

            BlockLayer.Remove();
        }


        public void HidePourColorTools()
        {
            BlockLayer.Show("BlockLayer2");
            HideTransform(pourColorsParent, () =>
            {
                BlockLayer.Remove();
            }, true,false);
        }




        public void ShowRainbowChooseUI()
        {
            this.StartCoroutine(_ShowRainbowChooseUI());
        }

        IEnumerator _ShowRainbowChooseUI()
        {
            BlockLayer.Show("BlockLayer2");
            yield return new WaitForSeconds(0.5f);

            // Passing true also collects armatures under inactive children, which matters because
            // the panel may still be inactive at this point.
            Armature[] armatures = chooseColorUI.GetComponentsInChildren<Armature>(true);
            yield return new WaitForEndOfFrame();

            chooseColorUI.gameObject.SetActive(true);
            foreach (var armature in armatures)
            {
                // Each armature animates at a random speed from 0.5 to 1.5, so the entries play
                // out of step.
                armature.animator.speed = UnityEngine.Random.Range(0.5f, 1.5f);
                ShowTransform(armature.transform.parent, null, true);
                Debug.Log(armature.transform.parent.name);
                yield return new WaitForSeconds(0.3f);
            }

            BlockLayer.Remove();
        }


        public void HideRainbowChooseUI(Transform choosedTransform, Action callback)
        {
            this.StartCoroutine(_HideRainbowChooseUI(choosedTransform, callback));
        }

        IEnumerator _HideRainbowChooseUI(Transform choosedTransform,Action callback)
        {
            BlockLayer.Show("BlockLayer2");

            Armature[] armatures = chooseColorUI.GetComponentsInChildren<Armature>(true);
            foreach (var armature in armatures)
            {
                // Entries are matched by their parent transform, so choosedTransform must be an
                // armature's parent for the fly-to-center branch to run.
                if (armature.transform.parent != choosedTransform)
                {
                    HideTransform(armature.transform.parent, null, true, false);
                }
                else//飞行中心
                {
                    choosedTransform.DOMove(Vector3.zero, 1f).SetDelay(0.5f);
                    armature.animator.speed *= 2;
                }
                yield return new WaitForSeconds(0.3f);
            }

            //爆炸动画
            LevelPageManager.Instance.PlayQuanpingsmallParticleAt(choosedTransform,false);

            yield return new WaitForSeconds(1f);
            chooseColorUI.Find("BG").GetComponent<Image>().DOFade(0, 0.5f);
            HideTransform(choosedTransform, null, true, false);

            // The 0.7-second wait covers the 0.5-second background fade before the panel is
            // deactivated.
            yield return new WaitForSeconds(0.7f);

            chooseColorUI.gameObject.SetActive(false);
            // The callback is called directly, so it must not be null.
            callback();

            BlockLayer.Remove();
        }
        public override void UnlockToolsAndDecoras()
        {
            base.UnlockToolsAndDecoras();
            foreach (var t in this.tools)
            {
                CollisionTriggerTool comp = t.GetComponent<CollisionTriggerTool>();
                // Tools without a CollisionTriggerTool are skipped.
                if (comp)
                {
                    comp.Unlock();
                }
            }

        }

    }

}
