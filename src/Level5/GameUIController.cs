/*
 * UI controller for level 5; Awake only defers to BaseGameUIController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Level5
{
    public class GameUIController : BaseGameUIController
    {
        protected override void Awake()
        {
            base.Awake();
        }
    }
}
