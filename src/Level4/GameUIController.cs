/*
 * Level 4's UI controller. It adds nothing beyond running the base class's Awake.
 */
using DG.Tweening;
using UnityEngine;

namespace Level4
{
    public class GameUIController : BaseGameUIController
    {
        protected override void Awake()
        {
            base.Awake();
            
        }
    }
}
