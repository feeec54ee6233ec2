/*
 * Handles taps on the squish slime. A press on a collider whose name contains clickColliderKeyword
 * raises OnClick, disables touch, and moves this object to the tap point. It then plays the hand
 * animations 2in, 3pinch and 4exit in sequence. When 2in ends, it plays a sound, a level 4
 * particle and a punch scale on the slime. Touch is re-enabled only when 4exit completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SlimeSquish : MonoBehaviour
{
    public event Action OnClick;
    public Bone2D.Armature slimeArmature;
    public Bone2D.Armature squishHand;

    bool _touchEnable;
    public bool touchEnable
    {
        get
        {
            return _touchEnable;
        }
        set
        {
            _touchEnable = value;
        }
    }

    private void Awake()
    {
        // Touch starts disabled; outside code must enable it.
        touchEnable = false;
    }

    void ClickHandClick(Vector3 position)
    {
        if (OnClick != null)
        {
            OnClick();
        }
        // Turning touch off here blocks new taps until the whole hand sequence finishes.
        _touchEnable = false;
        squishHand.PlayAnimation("2in", () =>
        {
            AudioManager.Instance.PlaySoundEffect("poke", 1, 0.5f);
            Level4.LevelPageManager.Instance.gameViewController.hitParticle4.Play();
            SlimeSquishAnimation();
            squishHand.PlayAnimation("3pinch", () =>
            {
                squishHand.PlayAnimation("4exit", () =>
                {
                    _touchEnable = true;
                });
            });
        });

        // The move runs right after the animation starts and before any of its callbacks fire.
        this.transform.position = position;
    }

    void SlimeSquishAnimation()
    {
        Vector3 strength = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
        // Integer Random.Range excludes 3, so vibrato is 1 or 2, and each axis punches by up to
        // 0.2.
        this.slimeArmature.transform.DOPunchScale(strength, 1f, UnityEngine.Random.Range(1, 3), 1f);
    }

    public string clickColliderKeyword = "shape";
    void OnDown(SpriteLayerInputManager.TouchEvent e)
    {
        if (!this._touchEnable)
            return;
        if (e.pressObject == null)
            return;

        // Only colliders whose names contain the keyword, "shape" by default, count as slime hits.
        if (!e.pressObject.name.Contains(clickColliderKeyword))
            return;
        var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        ClickHandClick(worldPos);
    }   

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
