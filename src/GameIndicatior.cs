/*
 * Shows and hides on-screen hints and effects in answer to Messenger events: a tap marker, a
 * rocking lean marker, a star particle with a sound, and an eat particle. The listeners are added
 * in OnEnable and removed in OnDisable. Each effect is loaded from Resources and instantiated
 * under this object on its first request. After that it is kept in a field and reused, being
 * reactivated and moved on later requests. Hide calls only deactivate the objects, so each effect
 * is created at most once while this component lives.
 */
using UnityEngine;
using DG.Tweening;

public class GameIndicatior : MonoBehaviour {
    /// <summary>
    /// Event names for Messenger. Show events carry a Vector3 position, EVENT_SHOW_LEAN also
    /// carries a bool for direction, and hide events carry nothing.
    /// </summary>
    public const string EVENT_SHOW_EAT_PARTICLE = "EVENT_SHOW_EAT_PARTICLE";
    public const string EVENT_SHOW_STAR = "EVENT_SHOW_STAR";
    public const string EVENT_SHOW_TAP = "EVENT_SHOW_TAP";
    public const string EVENT_HIDE_TAP = "EVENT_HIDE_TAP";
    public const string EVENT_SHOW_LEAN = "EVENT_SHOW_LEAN";
    public const string EVENT_HIDE_LEAN = "EVENT_HIDE_LEAN";
    
    /// <summary>
    /// Cached instances that stay null until the first show call creates them; they are parented to
    /// this object and never destroyed here.
    /// </summary>
    Transform tapIndicator;
    Transform leanIndicator;
    Particle2DUGUI starParticle;
    ParticleSystem eatParticle;
	
	// Use this for initialization
	void Start () {
	}
    public void ShowTap(Vector3 worldPosition)
    {
        if (tapIndicator == null)
        {
            Transform prefab = Resources.Load<Transform>("TapIndicator");
            tapIndicator = Transform.Instantiate(prefab) as Transform;
            tapIndicator.SetParent(transform);
            tapIndicator.position = worldPosition;
            // SetParent keeps the world transform by default, which can alter localScale;
            // resetting it to one makes the marker follow this object's scale.
            tapIndicator.localScale = Vector3.one;
        }
        else
        {
            tapIndicator.gameObject.SetActive(true);
            tapIndicator.position = worldPosition;
        }
    }
    public void HideTap()
    {
        // Before any ShowTap the field is null and this call does nothing.
        if (tapIndicator != null)
        {
            tapIndicator.gameObject.SetActive(false);
        }
    }
    public void ShowLean(Vector3 worldPosition , bool directionRight = false)
    {
        if (leanIndicator == null)
        {
            Transform prefab = Resources.Load<Transform>("LeanIndicator");
            leanIndicator = Transform.Instantiate(prefab) as Transform;
            leanIndicator.SetParent(transform);
            leanIndicator.position = worldPosition;
            leanIndicator.localScale = Vector3.one;
        }
        else
        {
            leanIndicator.gameObject.SetActive(true);
            leanIndicator.position = worldPosition;
        }
        
        // Starting angle for the swing. With directionRight the marker starts at -10 degrees and
        // the relative +20 tween swings it to +10 and back; otherwise it swings from 10 to 30 and
        // back.
        var endAngles = directionRight ? new Vector3(0, 0, -10) : new Vector3(0, 0, 10);

        leanIndicator.transform.localEulerAngles = endAngles;
        // This is an endless yoyo loop that stops through DOKill, here before a new one and in
        // HideLean.
        leanIndicator.transform.DOKill();
        // SetRelative adds 20 degrees to the current angle over half a second, and Yoyo with -1
        // loops plays that back and forth without end.
        leanIndicator.transform.DOLocalRotate(new Vector3(0,0,20),0.5f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

        Vector3 scale = leanIndicator.transform.localScale;
        // A negative x scale mirrors the marker for the right-hand direction; the y and z scales
        // keep their current values.
        scale.x = directionRight ? -1 : 1;
        leanIndicator.transform.localScale = scale;
    }

    public void HideLean()
    {
        if (leanIndicator != null)
        {
            leanIndicator.transform.DOKill();
            leanIndicator.gameObject.SetActive(false);
        }
    }
    void ShowStar(Vector3 worldPosition)
    {
        AudioManager.Instance.PlaySoundEffect("Sounds/Magic zing", 1f, 0);
        
        if (starParticle == null)
        {
            Particle2DUGUI prefab = Resources.Load<Particle2DUGUI>("UGUIStar");
            starParticle = Particle2DUGUI.Instantiate(prefab) as Particle2DUGUI;
            starParticle.transform.SetParent(transform);
            starParticle.transform.position = worldPosition;
            starParticle.transform.localScale = Vector3.one;
        }
        else
        {
            starParticle.gameObject.SetActive(true);
            starParticle.transform.position = worldPosition;
        }
        starParticle.Play();
    }

    void ShowEatParticle(Vector3 worldPosition)
    {
        if (eatParticle == null)
        {
            ParticleSystem prefab = Resources.Load<ParticleSystem>("EatParticle");
            eatParticle = ParticleSystem.Instantiate(prefab) as ParticleSystem;
            eatParticle.transform.SetParent(transform);
            eatParticle.transform.position = worldPosition;
            eatParticle.transform.localScale = Vector3.one;
        }
        else
        {
            // While the eat particle is still playing, new requests are ignored, so overlapping
            // eats neither restart nor move the effect.
            if (eatParticle.isPlaying)
            {
                return;
            }
            // Clear drops leftover particles so the replay starts empty.
            eatParticle.Clear();
            eatParticle.Play();
            eatParticle.transform.position = worldPosition;
        }
    }
    private void OnEnable()
    {
        // Each listener signature must match what dispatchers send, and OnDisable must remove the
        // same signatures.
        Messenger.AddListener<Vector3>(EVENT_SHOW_TAP, ShowTap);
        Messenger.AddListener(EVENT_HIDE_TAP, HideTap);
        Messenger.AddListener<Vector3, bool>(EVENT_SHOW_LEAN, ShowLean);
        Messenger.AddListener(EVENT_HIDE_LEAN, HideLean);
        Messenger.AddListener<Vector3>(EVENT_SHOW_STAR, ShowStar);
        Messenger.AddListener<Vector3>(EVENT_SHOW_EAT_PARTICLE, ShowEatParticle);
    }
    private void OnDisable()
    {
        Messenger.RemoveListener<Vector3>(EVENT_SHOW_TAP, ShowTap);
        Messenger.RemoveListener(EVENT_HIDE_TAP, HideTap);
        Messenger.RemoveListener<Vector3, bool>(EVENT_SHOW_LEAN, ShowLean);
        Messenger.RemoveListener(EVENT_HIDE_LEAN, HideLean);
        Messenger.RemoveListener<Vector3>(EVENT_SHOW_STAR, ShowStar);
        Messenger.RemoveListener<Vector3>(EVENT_SHOW_EAT_PARTICLE, ShowEatParticle);
    }
}
