/*
 * Level-2 variant of the base game UI controller: on wake it passes each drag tool to
 * SetupTransform with true only when its name contains ColorTool, and when tools unlock it also
 * calls Unlock on each tool's CollisionTriggerTool.
 */
using UnityEngine;

namespace Level2
{
    public class GameUIController : BaseGameUIController
    {
        protected override void Awake()
        {
            base.Awake();
            foreach (UGUIDrag uguiDrag in tools)
            {
                if (uguiDrag.name.Contains("ColorTool"))
                {
                    SetupTransform(uguiDrag, true);
                }
                else
                {
                    SetupTransform(uguiDrag, false);
                }
            }
        }

        public override void UnlockToolsAndDecoras()
        {
            base.UnlockToolsAndDecoras();
            foreach (UGUIDrag uguiDrag in tools)
            {
                CollisionTriggerTool targetTool = uguiDrag.GetComponent<CollisionTriggerTool>();
                // Tools without a CollisionTriggerTool component are skipped.
                if (targetTool)
                {
                    targetTool.Unlock();
                }
            }
        }

    }
}
