/*
 * Poke interaction for the slime. OnDown receives SpriteLayerInputManager touch events, which
 * GameViewController routes here through messageReceiver. Once touch is enabled and the pressed
 * object's name contains clickColliderKeyword, it raises OnClick and moves clickHand to the touch
 * point. There it spawns a pooled hole that grows and later shrinks away, bounces the slime
 * armature, plays "poke" and a particle, then dips the hand and returns it to its recorded rest
 * position.
 */
using UnityEngine;
using Bone2D;
using DG.Tweening;

public class SlimeClick : MonoBehaviour {
    public event System.Action OnClick;
        
    public Armature slimeArmature;
    public Transform clickHand;
    public Transform holePrefab;
    /// <summary>
    /// Only pressed objects whose name contains this text are accepted by OnDown.
    /// </summary>
    public string clickColliderKeyword = "shape";

    /// <summary>
    /// World-space rest point for clickHand, set in Awake and again through UpdateOriginalPosition
    /// after the hand slides in.
    /// </summary>
    private Vector3 originalPosition;
    /// <summary>
    /// The slime's local position captured in Awake. Every bounce returns to this value, not to
    /// wherever the armature is at the time.
    /// </summary>
    private Vector3 _cacheSlimePosition;
    private bool _touchEnable=false;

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
        UpdateOriginalPosition();
        // Prepares a pool of 10 holes; Spawn and Recycle in AddHole draw on it.
        ObjectPool.CreatePool(holePrefab,10);
        _cacheSlimePosition= slimeArmature.transform.localPosition;
    }

    public void UpdateOriginalPosition() {
        originalPosition = clickHand.transform.position;
    }

    private void ClickHandClick(Vector3 position) {
        // OnClick is raised before the hand moves, so listeners react at the touch and not when
        // the hand lands.
        if (OnClick != null) {
            OnClick();
        }
            
        // Stops the previous hand tween, so a fast second poke redirects the hand.
        clickHand.transform.DOKill();
        clickHand.transform.DOMove(position, 0.3f).OnComplete(delegate {
            // The hole is placed 0.1 units below the touch point.
            AddHole(position-new Vector3(0,0.1f,0));
            SlimeClickAnimation();
            AudioManager.Instance.PlaySoundEffect("poke");
            Level4.LevelPageManager.Instance.gameViewController.hitParticle1.transform.position = position;
            Level4.LevelPageManager.Instance.gameViewController.hitParticle1.Play();
            // A dip of 0.2 units down over 0.1 seconds and back up, then 0.5 seconds back to the
            // rest position, with a particle played at the touch point.
            clickHand.transform.DOMoveY(-0.2f, 0.1f).SetRelative().OnComplete(delegate {
                clickHand.transform.DOMoveY(0.2f, 0.1f).SetRelative().OnComplete(
                    delegate {
                        clickHand.transform.DOMove(originalPosition, 0.5f);
                        GamePageManager.gamePageInstance.PlayQuanpingsmallParticleAt(position);
                    });
            });
        });
    }
        
    private void AddHole(Vector3 position) {
        var hole = ObjectPool.Spawn(holePrefab,transform);
        // Converts the point to this object's local space and sets z to 0, so holes sit on this
        // object's plane.
        var localPOsition = transform.InverseTransformPoint(position);
        localPOsition.z = 0;
        hole.localPosition = localPOsition;
        hole.transform.localScale = Vector3.zero;
            
        hole.transform.DOScale(Vector3.one, 0.3f).OnComplete(delegate {
            // Example timing: 0.3 seconds to full size, an 8-second hold, then 0.7 seconds to
            // shrink, after which the hole is returned to the pool.
            hole.transform.DOScale(Vector3.zero, 0.7f).SetDelay(8).OnComplete(delegate {
                ObjectPool.Recycle(hole);
            });
        });
    }

    private void SlimeClickAnimation() {
        // Completes any running scale tween first, then punches with random x and y strengths
        // within ±0.2 for 1 second, with a vibrato of 1 or 2.
        slimeArmature.transform.DOKill(true);
        var strength = new Vector3(
            Random.Range(-0.2f, 0.2f),
            Random.Range(-0.2f, 0.2f),
            0);
        slimeArmature.transform.DOPunchScale(strength, 1,
            Random.Range(1, 3));

        // Moves 0.2 units up from the cached position and back, 0.3 seconds each way.
        var targetPos = _cacheSlimePosition + new Vector3(0,0.2f,0);
        slimeArmature.transform.DOLocalMove(targetPos,0.3f).OnComplete(delegate {
            slimeArmature.transform.DOLocalMove(_cacheSlimePosition,0.3f).OnComplete(delegate {
            });
        });
    }

    private void OnDown(SpriteLayerInputManager.TouchEvent e)
    {
        if (!_touchEnable) {
            return;
        }
            
        if (e.pressObject == null)
            return;

        if (!e.pressObject.name.Contains(clickColliderKeyword))
            return;

        Debug.Log(e.pressObject.name);
        // Uses Input.mousePosition, not data from the touch event. z is copied from the hand, so
        // the move does not change the hand's depth.
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = clickHand.position.z;
        ClickHandClick(mousePos);
    }
        
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
            
    }
}
