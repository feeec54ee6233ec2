/*
 * Handles taps on the sticky slime in the same way as the squish slime, with a 3stick animation
 * and a full-screen small particle. It can also queue one extra tap. _isInAnimation marks a
 * running hand sequence, and _cachedClick with cachedClickPosition stores a tap that arrives
 * during one. That stored tap is replayed when 4exit completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SlimeSticky : MonoBehaviour
{
    public event Action OnClick;
    public Bone2D.Armature slimeArmature;
    public Bone2D.Armature stickyHand;
    bool _isInAnimation = false;
    bool _cachedClick = false;
    Vector3 cachedClickPosition;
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
        touchEnable = false;
    }

    void ClickHandClick(Vector3 position)
    {
        if (OnClick != null)
        {
            OnClick();
        }
        // A tap can arrive mid-sequence only if touchEnable was set true from outside, since this
        // method turns touch off; only the latest such tap is kept.
        if (_isInAnimation)
        {
            _cachedClick = true;
            cachedClickPosition = position;
        }
        Level4.LevelPageManager.Instance.gameViewController.hitParticle2.transform.position = position;
        Level4.LevelPageManager.Instance.gameViewController.hitParticle2.Play();
        _touchEnable = false;
        _isInAnimation = true;
        stickyHand.PlayAnimation("2in", () =>
        {
            AudioManager.Instance.PlaySoundEffect("poke", 1, 0.5f);
            // The particle appears at the original tap position captured by this call.
            GamePageManager.gamePageInstance.PlayQuanpingsmallParticleAt(position, true);
            SlimeStickyAnimation();
            stickyHand.PlayAnimation("3stick", () =>
            {
                stickyHand.PlayAnimation("4exit", () =>
                {
                    // _isInAnimation is cleared before the replay, so the replayed tap starts a
                    // fresh sequence and is not cached again.
                    _isInAnimation = false;
                    if (_cachedClick)
                    {
                        // After a replay, touch stays off because the new sequence disables it; it
                        // is re-enabled only by a sequence that ends with nothing queued.
                        ClickHandClick(cachedClickPosition);
                        _cachedClick = false;
                    }
                    else
                    {
                        _touchEnable = true;
                    }
                });
            });
        });

        // The object moves to the tap point right away, before the hand animation's callbacks
        // fire.
        this.transform.position = position;
    }

    void SlimeStickyAnimation()
    {
        Vector3 strength = new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
        // Vibrato is 1 or 2, since the integer maximum is exclusive; each axis punches by up to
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

        // Only colliders whose names contain the keyword, "shape" by default, trigger the hand.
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
