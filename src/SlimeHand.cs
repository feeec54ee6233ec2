/*
 * Lets the player drag a slime hand along one axis and springs it back on release. A press stops
 * running tweens, records the pointer's world position and raises OnDragBegin. Each move tweens
 * the hand by the scaled pointer delta while keeping it on its axis. Release tweens back to
 * originalPosition over 0.2 seconds and raises OnDragEnd.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class SlimeHand : MonoBehaviour
{
    public float minOffset, maxOffset;
    public Transform[] controlPoints;
    [HideInInspector]
    public Vector3 originalPosition;

    private HandleTarget handle;
    private bool _isDown;
    private Vector3 _touchPrevPos;
    public bool horizontalDrag = true;

    public event Action OnDragBegin;
    public event Action OnDragEnd;

    void Awake()
    {
        // The rest pose is captured before any drag; call UpdateOriginalPosition again after
        // relocating the hand.
        UpdateOriginalPosition();
        handle = gameObject.AddComponent<HandleTarget>();
    }

    public void UpdateOriginalPosition()
    {
        originalPosition = transform.localPosition;
    }

    void Start()
    {
    }

    void OnDown()
    {
        transform.DOKill();
        _isDown = true;
        _touchPrevPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (OnDragBegin != null)
            OnDragBegin();
    }

    void OnUp()
    {
        _isDown = false;
        transform.DOLocalMove(originalPosition, 0.2f);
        if (OnDragEnd != null)
            OnDragEnd();
    }

    void OnMove()
    {
        if (!_isDown)
            return;
        // userBool serves as a one-second cooldown, so a stretch sound plays at most once per
        // second; integer Random.Range excludes 3, picking strech1 or strech2.
        if (!handle.userBool)
        {
            handle.userBool = true;
            int i = UnityEngine.Random.Range(1, 3);
            AudioManager.Instance.PlaySoundEffect("strech" + i, 1f, 0f);
            StartCoroutine(DelayCallBack(1f, () => { handle.userBool = false; }));
        }
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 offset = (position - _touchPrevPos) * 1.1f;
        Vector3 desPos = transform.localPosition + offset;
        desPos.z = transform.localPosition.z;
        // Resetting the previous position makes offset a per-move delta, e.g. a 0.2 unit pointer
        // move shifts the hand 0.22.
        _touchPrevPos = position;
        if (horizontalDrag)
        {
            desPos.y = originalPosition.y;
            float distance = desPos.x - originalPosition.x;
            // Moves outside the strict range are dropped rather than clamped, so the hand can stop
            // short of a limit.
            if (distance < maxOffset && distance > minOffset)
                transform.DOLocalMove(desPos, Time.deltaTime);
        }
        else
        {
            desPos.x = originalPosition.x;
            float distance = desPos.y - originalPosition.y;
            if (distance < maxOffset && distance > minOffset)
                transform.DOLocalMove(desPos, Time.deltaTime);
        }
    }

    IEnumerator DelayCallBack(float delay, Action callBack)
    {
        yield return new WaitForSeconds(delay);
        if (callBack != null) callBack();
    }
}
