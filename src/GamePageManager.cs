/*
 * Drives a game scene from start-up to level completion. Awake caches the scene's particle
 * systems, view controller and UI controller by object name and records the level index. Start
 * hooks ad events and starts preloading; PreLoadComplete then registers unlock listeners, runs the
 * subclass Init and removes the loading screen. Around that flow it offers throttled voice
 * playback, fingertip hints, a scene-lock overlay and particle bursts. SetLevelComplete saves
 * unlock progress, plays the finish effect, then either returns to the map or shows the present
 * popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//--------以下是Component类-------------
/// <summary>
/// 游戏场景管理基类
/// </summary>
public abstract class GamePageManager : BasePageManager
{
    //----游戏完成粒子---------
    [HideInInspector]
    public ParticleSystem levelfinishParticle;
    [HideInInspector]
    public ParticleSystem togetherParticle;
    [HideInInspector]
    public ParticleSystem quanpingParticle;                                // 全屏相关
    [HideInInspector]
    public ParticleSystem quanpingsmallParticle;

    [HideInInspector]
    public ParticleSystem hitParticle;

    [HideInInspector]
    public Transform fingerTip;
    /// <summary>
    /// Set to the most recently awakened manager; JigsawSecondPopController reaches the view
    /// controller through it.
    /// </summary>
    static public GamePageManager gamePageInstance;

    /// <summary>
    /// 游戏场景 ViewController
    /// </summary>
    [HideInInspector]
    public BaseGameViewController baseGameViewController;

    /// <summary>
    /// 游戏场景 UIController
    /// </summary>
    [HideInInspector]
    public BaseGameUIController baseGameUIController;

    /// <summary>
    /// Filled from GetLevelIndex in Awake. The base version returns -1, so without an override a
    /// finished level unlocks role index 0.
    /// </summary>
    [HideInInspector]
    public int currentLevelIndex;

    [Header("UIController动态创建IconList列表的名字")]
    public DyIcons.DyIconsConfig[] dyCreateSecondIconConfig;

	/// <summary>
	/// Called once preloading completes, after the unlock listeners are registered and before the
	/// loading screen is removed.
	/// </summary>
	protected abstract void Init();

    AudioSource m_soundAudio;
    /// <summary>
    /// Resource paths loaded with Resources.Load by the random-sound methods; SetSounds replaces
    /// the whole array.
    /// </summary>
    protected string[] sounds = { "Vo/welldone", "Vo/great", "Vo/cool", "Vo/awosome", "Vo/cool1", "Vo/greatjob", "Vo/blingbling" };
    /// <summary>
    /// Index of the last random clip; -1 before the first pick, so any index is accepted then.
    /// </summary>
    int m_soundIndex = -1;
    /// <summary>
    /// randCount is the cycle length and m_randCount the position in the cycle. Both start at 3, so
    /// the first PlayRandomSound plays.
    /// </summary>
    protected int randCount = 3;
    int m_randCount = 3;
	//----------方法---------
	protected virtual void Awake()
	{
        gamePageInstance = this;

        // Each lookup uses an exact scene object name. When the object is absent, the matching
        // field keeps its current value.
        GameObject go = GameObject.Find("leveldone");
        if (go)
        {
            levelfinishParticle = go.GetComponent<ParticleSystem>();
        }

        GameObject go2 = GameObject.Find("tooldone_fullscreen");
        if (go2)
        {
            quanpingParticle = go2.GetComponent<ParticleSystem>();
        }

        GameObject go3 = GameObject.Find("tool_small");
        if (go3)
        {
            quanpingsmallParticle = go3.GetComponent<ParticleSystem>();
        }

        GameObject go6 = GameObject.Find("hit");
        if (go6)
        {
            hitParticle = go6.GetComponent<ParticleSystem>();
        }

        GameObject go4 = GameObject.Find("GameView");
        if (go4)
        {
            baseGameViewController = go4.GetComponent<BaseGameViewController>();
        }

        GameObject go5= GameObject.Find("Canvas");
        if (go5)
        {
            baseGameUIController = go5.GetComponent<BaseGameUIController>();
        }

        currentLevelIndex = GetLevelIndex();
	}

	protected virtual void Start()
	{
		PluginManager.Instance.OnAdsShowHandler += OnAdsShowHandler;
		PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemoveHandler;
		StartPreLoad();
	}

    void OnAdsShowHandler(AdType at)
    {
        if (at == AdType.AderBanner)
        {
            // Pauses game time only for banner ads; these handlers are subscribed in Start and
            // unsubscribed in OnDestroy.
            Time.timeScale = 0;
        }
    }

    void OnAdsRemoveHandler(AdType at)
    {
        if (at == AdType.AderBanner)
        {
            Time.timeScale = 1;
        }
    }
	/// <summary>
	/// The unlock listeners added here are removed again in OnDestroy.
	/// </summary>
	protected override void PreLoadComplete()
	{
		base.PreLoadComplete();

        Messenger.AddListener("event_unlock_content", OnUnlockContents);

        Messenger.AddListener("event_unlock_level", OnUnlockLevels);        //执行级别解锁逻辑
        Init();
        RemoveLoading();
    }

	// 隐藏loading
	protected void RemoveLoading()
	{
		// With a loading screen up, OnLoadingRemoved waits for its OnRemoved event; otherwise it
		// runs at once. Subclasses get the callback in both cases.
		if (Loading.current)
		{
			Loading.current.OnRemoved += (Loading loading) => OnLoadingRemoved();
			Loading.current.Remove();
		}
		else
		{
			OnLoadingRemoved();
		}
	}

	protected virtual void OnLoadingRemoved()
	{

	}

    protected virtual void OnUnlockContents()
    {

    }

    protected virtual void OnUnlockLevels()
    {

    }

	// 从sharedData获取关卡索引
	protected virtual int GetLevelIndex()
	{
		return -1;
	}

    #region soundSystem
    AudioSource soundAudio
    {
        get
        {
            // The AudioSource is created on first use and then reused. Loop and playOnAwake are
            // off, so only PlayOneShot produces sound.
            if (!m_soundAudio)
            {
                m_soundAudio = gameObject.AddComponent<AudioSource>();
                m_soundAudio.loop = false;
                m_soundAudio.playOnAwake = false;
            }
            return m_soundAudio;
        }
    }
    public void SetSounds(string[] snd)
    {
        sounds = snd;
    }

    public void ResetSoundRandCount()
    {
        m_randCount = randCount;
    }

    /// <summary>
    /// Plays on one call out of every randCount. With randCount 3 and a fresh counter of 3, the
    /// first call wraps 4 to 0 and plays; the next calls reach 1 and 2 silently; the fourth wraps 3
    /// to 0 and plays again.
    /// </summary>
    public void PlayRandomSound()
    {
        m_randCount++;
        if (m_randCount >= randCount)
        {
            m_randCount = 0;
        }
        if (m_randCount == 0)
        {
            // Re-rolls until the index differs from the last one, so a clip never repeats back to
            // back. With fewer than two clips, the length check accepts any roll and ends the
            // loop.
            while (true)
            {
                int ind = Random.Range(0, sounds.Length);
                if (m_soundIndex != ind || sounds.Length < 2)
                {
                    m_soundIndex = ind;
                    break;
                }
            }
            AudioClip snd = Resources.Load<AudioClip>(sounds[m_soundIndex]);
            soundAudio.PlayOneShot(snd, 1f);
        }
    }

    /// <summary>
    /// Always plays, but still advances the counter, which brings the next PlayRandomSound closer
    /// to its turn.
    /// </summary>
    public void PlayRandomSoundImmediately()
    {
        m_randCount++;
        while (true)
        {
            int ind = Random.Range(0, sounds.Length);
            if (m_soundIndex != ind || sounds.Length < 2)
            {
                m_soundIndex = ind;
                break;
            }
        }
        AudioClip snd = Resources.Load<AudioClip>(sounds[m_soundIndex]);
        soundAudio.PlayOneShot(snd, 1f);
    }

    /// <summary>
    /// Counting this clip as a turn keeps voice lines spaced. Right after a random clip (counter
    /// 0), one PlayAudio moves the counter to 1, so the second following PlayRandomSound plays
    /// instead of the third.
    /// </summary>
    public void PlayAudio(string path, bool addRandomCount = true)
    {
        //准确播放time计数
        if (addRandomCount)
        {
            m_randCount++;
        }
        AudioClip snd = Resources.Load<AudioClip>(path);
        soundAudio.PlayOneShot(snd, 1f);
    }

    public void StopSound()
    {
        soundAudio.Stop();
    }
    #endregion

    #region fingerTip system

    /// <summary>
    /// fingerTip is not looked up in Awake. Until something assigns it, all three fingertip methods
    /// do nothing.
    /// </summary>
    public void ShowFingerTip()
    {
        if (fingerTip == null)
        {
            return;
        }
        fingerTip.gameObject.SetActive(true);
    }

    public void ShowFingerTip(Vector3 worldPos)
    {
        if (fingerTip == null)
        {
            return;
        }
        fingerTip.gameObject.SetActive(true);
        fingerTip.position = worldPos;
    }

    public void HideFingerTip()
    {
        if (fingerTip == null)
        {
            return;
        }
        fingerTip.gameObject.SetActive(false);
    }
    #endregion

    #region Star  unlock  postitem(resource obj)
    /// <summary>
    /// For a locked role, a SceneLocked overlay is created and given the role id and the callback.
    /// For an unlocked role, the callback runs synchronously instead.
    /// </summary>
    public void ShowSceneLock(string roleId, System.Action onLockRemoved)
    {
        if (!UnlockManager.instance.GetMapRoleUnlockStatus(roleId))
        {
            Transform sceneLock = Resources.Load<Transform>("SceneLocked");
            Transform scene = Instantiate(sceneLock);
            ScenLockedController scController = scene.GetComponent<ScenLockedController>();
            scController.unlockId = roleId;
            scController.removed = onLockRemoved;
            // The overlay is parented to the object tagged Canvas and moved to the last sibling so
            // it draws above other UI. It is then reset to unit scale at the parent's origin.
            Transform t = GameObject.FindWithTag("Canvas").transform;
            scene.SetParent(t);
            scene.SetAsLastSibling();
            scene.localScale = Vector3.one;
            scene.localPosition = Vector3.zero;
        }
        else
        {
            if (onLockRemoved != null)
            {
                onLockRemoved.Invoke();
            }
        }
    }
    #endregion

	//-----------Component接口--------
	protected override void OnDestroy()
	{
        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);

        Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);

        PluginManager.Instance.OnAdsShowHandler -= OnAdsShowHandler;

        PluginManager.Instance.OnAdsRemoveHandler-= OnAdsRemoveHandler;

        base.OnDestroy();
	}

    public virtual void SetLevelComplete()
	{
        StartCoroutine(ShowLevelComplete());
	}

    IEnumerator ShowLevelComplete()
    {
        //检查是否解锁角色
        if (UnlockManager.instance.GetUnlockRoleIndex() < currentLevelIndex + 1)
        {
            sharedData["UnlockedMap"] = currentLevelIndex + 1;
            UnlockManager.instance.SetUnlockRoleIndex(currentLevelIndex + 1);
        }

        UnlockManager.instance.SaveLvCompleteCount();

        AudioManager.Instance.PlaySoundEffect("UI/all_done", 1, 0);

        if (levelfinishParticle)
        {
            levelfinishParticle.Play();
        }

        // Input is blocked while the finish effect plays. WaitForSeconds counts scaled time, so
        // this pause stretches while a banner ad holds timeScale at 0.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2);
        BlockLayer.Remove();

        // Players who already own everything, or who have collected every present, go straight
        // back to the map; all others get the present popup.
        if (UnlockManager.instance.GetUnlockAllContent() || UnlockManager.instance.GetUnlockFullVersion() || PresentPopupController.AllPresentGot)
        {
            Loading.Create("MapPage", 0.5f);
        }
        else
        {
            BasePopUp.Show<PresentPopupController>("PresentPopup");
        }
    }

    //---------------粒子部分--------------------
    public void PlayQuanpingsmallParticleAt<T>(T t, bool newParticle = false) where T : Component
    {
        PlayQuanpingsmallParticleAt(t.transform.position, newParticle);
    }
    /// <summary>
    /// With newParticle set, a clone is made so overlapping bursts can play at several spots.
    /// Without it, the one cached system is moved and replayed.
    /// </summary>
    public void PlayQuanpingsmallParticleAt(Vector3 position, bool newParticle = false)
    {
        if (newParticle)
        {
            ParticleSystem particle = Instantiate(quanpingsmallParticle) as ParticleSystem;
            particle.transform.position = position;

            particle.Play();

            // The clone is destroyed after its main duration has passed, counted in scaled time.
            StartCoroutine(DelayCallBack(particle.main.duration, () =>
            {
                Destroy(particle.gameObject);
            }));
        }
        else
        {
            quanpingsmallParticle.transform.position = position;
            quanpingsmallParticle.Play();
        }

        // The shiny sound plays in both branches; PlayHitParticleAt plays no sound.
        AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
    }

    //---------------粒子部分--------------------
    public void PlayHitParticleAt<T>(T t, bool newParticle = false) where T : Component
    {
        PlayHitParticleAt(t.transform.position, newParticle);
    }

    public void PlayHitParticleAt(Vector3 position, bool newParticle = false)
    {
        if (newParticle)
        {
            ParticleSystem particle = Instantiate(hitParticle) as ParticleSystem;
            particle.transform.position = position;

            particle.Play();

            StartCoroutine(DelayCallBack(particle.main.duration, () =>
            {
                Destroy(particle.gameObject);
            }));
        }
        else
        {
            hitParticle.transform.position = position;
            hitParticle.Play();
        }
    }

    /// <summary>
    /// Waits in scaled time, then invokes the callback if one was given.
    /// </summary>
    IEnumerator DelayCallBack(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);

        if(callback != null)
        {
            callback();
        }
    }
}
