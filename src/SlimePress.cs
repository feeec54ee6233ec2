/*
 * Press interaction for the slime. OnDown, while touch is enabled and anything is pressed, runs
 * PressSlimeAnimation at the pointer. That jolts nearby bone colliders, plays hitParticle3,
 * bounces the armature and raises OnPress. OnMove repeats only the bone jolt, limited by a
 * cooldown that each press sets and Update counts down. OnMove also moves moveParticle to the
 * pointer.
 */
using UnityEngine;
using Bone2D;
using DG.Tweening;

public class SlimePress : MonoBehaviour {
    public event System.Action OnPress;
        
    public Armature slimeArmature;
    public ParticleSystem moveParticle;
        
    private bool _touchEnable=false;
    private Vector3 _cacheSlimePosition;
    /// <summary>
    /// Seconds until a move may jolt the bones again. Each press sets it to 0.2, and OnMove acts
    /// only once it is below zero.
    /// </summary>
    private float _moveCheckDeltaTime=0;

    public bool touchEnable {
        get {
            return _touchEnable;
        }
        set {
            _touchEnable = value;
        }
    }

    private void Awake() {
        touchEnable = false;
        _cacheSlimePosition= slimeArmature.transform.localPosition;
    }

    private void PressSlimeAnimation(Vector3 position,bool particle=true) {

        // The bone jolt runs for both presses and moves; only presses get the particle, the bounce
        // and OnPress.
        CheckContactColliders(position);
        _moveCheckDeltaTime = 0.2f;
        if (particle == true) {
            Level4.LevelPageManager.Instance.gameViewController.hitParticle3.transform.position = position;
            Level4.LevelPageManager.Instance.gameViewController.hitParticle3.Play();
            var targetPos = _cacheSlimePosition + new Vector3(0,0.2f,0);
            slimeArmature.transform.DOLocalMove(targetPos,0.3f).OnComplete(delegate {
                slimeArmature.transform.DOLocalMove(_cacheSlimePosition,0.3f).OnComplete(delegate {
                });
            });
            // OnPress is invoked without a null check, so a subscriber must be attached before
            // touch is enabled; ShowPressHand attaches one in the same call.
            OnPress();
        }
    }
        
    private void OnDown(SpriteLayerInputManager.TouchEvent e) {
        if (!_touchEnable) {
            return;
        }
            
        if (e.pressObject == null)
            return;
            
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // There is no name filter here: a press on any object counts.
        PressSlimeAnimation(mousePos);
    }

    private void OnMove(SpriteLayerInputManager.TouchEvent e) {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (_touchEnable && _moveCheckDeltaTime < 0) {
            PressSlimeAnimation(mousePos,false);
        }
        // The move particle follows the pointer even while touch is disabled.
        moveParticle.transform.position = mousePos;
    }

    private void CheckContactColliders(Vector3 position) {
        // The search radius comes from this object's CircleCollider2D. Only colliders whose name
        // contains "bone" are jolted.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(position, GetComponent<CircleCollider2D>().radius);
        foreach (var coll2D in colliders) {
            if (coll2D.name.Contains("bone")) {
                // A HandleTarget is added on demand. Its userBool marks a bone that is already
                // mid-punch, so a new press does not start a second punch on it; the flag is
                // cleared when the punch ends.
                var handle = coll2D.GetComponent<HandleTarget>();
                if (!handle) {
                    handle = coll2D.gameObject.AddComponent<HandleTarget>();
                }

                if (!handle.userBool) {
                    Vector3 strength = new Vector3(
                        Random.Range(-0.8f, 0.8f),
                        Random.Range(-0.3f, 0.3f),
                        0);
                        
                    // The strength is doubled, so x reaches up to ±1.6 and y up to ±0.6 over 1
                    // second, with a vibrato of 1 or 2.
                    coll2D.transform.DOPunchPosition(strength * 2f, 1, Random.Range(1, 3))
                        .OnComplete(
                            delegate { handle.userBool = false; });
                }
                handle.userBool = true;
            }
        }
    }
        
    void Start()
    {
            
    }
        
    void Update()
    {
        // Counts down only while the value is positive, so it stops at the first value at or below
        // zero.
        if (_moveCheckDeltaTime > 0) {
            _moveCheckDeltaTime -= Time.deltaTime;
        }
    }
}
