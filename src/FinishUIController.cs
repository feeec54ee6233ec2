/*
 * UI controller for the finish scene; Awake only defers to BaseGameUIController.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishUIController : BaseGameUIController
{
    protected override void Awake()
    {
        base.Awake();
    }
}
