/*
 * Lets the player poke and drag a slime. On press it punches the armature's scale and gathers
 * colliders within its CircleCollider2D radius, then plays a sound and a level 4 particle and
 * raises OnPress. Colliders named "bone" then follow the pointer. On release they tween back to
 * local positions cached in Awake. prevCols carries the gathered colliders from down to up.
 */
using Level4;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System;

public class SlimeSlice : MonoBehaviour
{
    public event Action OnPress;
    public Bone2D.Armature slimeArmature;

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

    Rigidbody2D _body;
    private void Awake()
    {
        // Touch starts disabled, so outside code must set touchEnable before presses count.
        touchEnable = false;
        _body = GetComponent<Rigidbody2D>();
        foreach (var collider in this.slimeArmature.transform.Find("root").GetComponentsInChildren<Collider2D>())
        {
            // Keys are each collider's hash code as a string; OnUp uses them to find each bone's
            // rest position.
            controlPointsCachedPosition[collider.GetHashCode().ToString()] = collider.transform.localPosition;
        }
    }

    void PressSlimeAnimation(Vector3 position)
    {
        // DOKill(true) completes any running tween on the armature, so repeated pokes restart the
        // punch instead of stacking.
        this.slimeArmature.transform.DOKill(true);
        Vector3 strength = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.2f, 0.2f), 0);
        // An integer Random.Range excludes its maximum, so vibrato here is always 1; the strength
        // ranges up to 0.1 in x and 0.2 in y.
        this.slimeArmature.transform.DOPunchScale(strength, 0.5f, UnityEngine.Random.Range(1, 2), 1f);
    }

    private Dictionary<string, Vector3> controlPointsCachedPosition = new Dictionary<string, Vector3>();
    void OnDown(SpriteLayerInputManager.TouchEvent e)
    {
        if (!this._touchEnable)
            return;
        if (e.pressObject == null)
            return;

        // The position comes from Input.mousePosition rather than the event data.
        var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        this.PressSlimeAnimation(worldPos);
        this.CheckContactColliders(worldPos);
        // OverlapCircleAll returns an array even when empty, so this branch runs on every press
        // that passes the checks above.
        if (prevCols != null)
        {
            AudioManager.Instance.PlaySoundEffect("poke");
            LevelPageManager.Instance.gameViewController.hitParticle2.transform.position = worldPos;
            LevelPageManager.Instance.gameViewController.hitParticle2.Play();

            this.OnPress();

        }
    }
    Collider2D[] prevCols = null;
    void OnMove(SpriteLayerInputManager.TouchEvent e)
    {
        if (prevCols != null)
        {
            foreach (var col in prevCols)
            {
                if (col.name.Contains("bone"))
                {
                    // Each bone collider snaps to the pointer's world position on every move,
                    // which drags the armature.
                    col.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
            }
        }
    }
    void OnUp(SpriteLayerInputManager.TouchEvent e)
    {
        if (prevCols != null)
        {
            foreach (var col in prevCols)
            {
                if(col.name.Contains("bone"))
                {
                    // Bones ease back to their cached rest positions over 0.3 s.
                    col.transform.DOLocalMove(controlPointsCachedPosition[col.GetHashCode().ToString()], 0.3f, false);
                }
                
            }
            // Clearing prevCols ends dragging, so later moves change nothing until the next press.
            prevCols = null;
            LevelPageManager.Instance.gameViewController.hitParticle4.Play();
            AudioManager.Instance.PlaySoundEffect("press2");
        }
    }

    void CheckContactColliders(Vector3 position)
    {
        if (prevCols != null)
        {
            // A leftover contact is released first, with its return tween, particle and sound,
            // before a new set is taken; OnUp ignores its argument, so null is passed.
            this.OnUp(null);
        }
        prevCols = Physics2D.OverlapCircleAll(position, GetComponent<CircleCollider2D>().radius);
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
