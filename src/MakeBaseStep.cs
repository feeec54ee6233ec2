/*
 * Base for a make step. Subclasses override Show and Hide, delay actions with the DelayCallBack
 * coroutine, and call StepDone to raise OnStepDone when it has listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakeBaseStep : MonoBehaviour
{
    public event System.Action OnStepDone;

    private void Start()
    {
    }

    public virtual void Show()
    {

    }

    public virtual void Hide()
    {

    }

    protected IEnumerator DelayCallBack(float delay, System.Action callBack)
    {
        yield return new WaitForSeconds(delay);
        if (callBack != null)
        {
            callBack();
        }
    }   

    protected void StepDone()
    {
        if(OnStepDone != null)
        {
            OnStepDone();
        }
    }
}
