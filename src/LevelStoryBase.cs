using System;
using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Base of the level stories. The timeline is read from Resources "Stories/&lt;Namespace&gt;/&lt;Class&gt;"
/// (a CSV TextAsset, see SoundTimeLinePlayer). StartStory prepares it; the subclass then runs
/// StartDialogue, which plays each line in time and its role animation through
/// CheckRoleAnimation. Skip goes to the next line, SkipAll to the end; a tap on a role does a
/// Skip. When the timeline ends, OnStoryFinish raises OnStoryEnd (never inside StartStory).
/// </summary>
public abstract class LevelStoryBase : MonoBehaviour
{
    /// <summary>
    /// The main Spine role; found under the story in Awake when not set.
    /// </summary>
    [SerializeField]
    protected SkeletonAnimation mainSkAnimation;

    /// <summary>
    /// The main Bone2D role; found under the story in Awake when not set.
    /// </summary>
    [SerializeField]
    protected Bone2D.Armature mainArmature;

    public event Action OnStoryEnd;

    /// <summary>
    /// Raised for each animation a line plays, with the role's GameObject and the clip name.
    /// </summary>
    public event Action<GameObject, string> OnPlayAnimationCallBack;

    SoundTimeLinePlayer m_TimeLine;
    bool m_Playing;

    protected virtual void Awake()
    {
        if (!mainSkAnimation)
        {
            mainSkAnimation = GetComponentInChildren<SkeletonAnimation>(true);
        }
        if (!mainArmature)
        {
            mainArmature = GetComponentInChildren<Bone2D.Armature>(true);
        }
    }

    protected virtual void Start()
    {
        foreach (SpriteTouch touch in GetComponentsInChildren<SpriteTouch>(true))
        {
            SpriteTouch roleTouch = touch;
            roleTouch.onDown.AddListener(() => OnInteraction(roleTouch));
        }
    }

    /// <summary>
    /// Reads the timeline and makes the story ready for StartDialogue.
    /// </summary>
    public virtual void StartStory()
    {
        ReadData();
        m_Playing = true;
    }

    protected virtual void ReadData()
    {
        string path = "Stories/" + GetType().FullName.Replace('.', '/');
        TextAsset data = Resources.Load<TextAsset>(path);
        if (data == null)
        {
            // With no data the dialogue is empty and the story ends as soon as it starts.
            Debug.LogError("LevelStoryBase: no story data at Resources/" + path);
            m_TimeLine = new SoundTimeLinePlayer(string.Empty);
        }
        else
        {
            m_TimeLine = new SoundTimeLinePlayer(data.text);
        }
    }

    /// <summary>
    /// A tap on a role while the story plays moves it on to the next line.
    /// </summary>
    protected virtual void OnInteraction(SpriteTouch touch)
    {
        if (m_Playing)
        {
            Skip();
        }
    }

    /// <summary>
    /// Plays the timeline frame by frame, then finishes the story.
    /// </summary>
    protected virtual IEnumerator StartDialogue()
    {
        float delta = 0f;
        while (true)
        {
            m_TimeLine.Advance(delta, CheckRoleAnimation);
            if (m_TimeLine.isFinished)
                break;
            yield return null;
            delta = Time.deltaTime;
        }
        if (m_Playing)
        {
            m_Playing = false;
            OnStoryFinish();
        }
    }

    /// <summary>
    /// Plays the line's animation on its role (a child of the story named by data.role, or the
    /// main role when empty): on its SkeletonAnimation, else its Armature. Then raises
    /// OnPlayAnimationCallBack(role, animation).
    /// </summary>
    protected virtual void CheckRoleAnimation(SoundTimeLinePlayer.TimeLineData data)
    {
        if (data.animation.Length == 0)
            return;

        SkeletonAnimation sk = mainSkAnimation;
        Bone2D.Armature armature = mainArmature;
        if (data.role.Length > 0)
        {
            Transform role = transform.Find(data.role);
            if (role == null)
            {
                Debug.LogError("LevelStoryBase: no role " + data.role + " under " + name);
                return;
            }
            sk = role.GetComponentInChildren<SkeletonAnimation>(true);
            armature = role.GetComponentInChildren<Bone2D.Armature>(true);
        }

        GameObject roleObject;
        if (sk)
        {
            // A role frozen on a pose (timeScale 0) starts moving again.
            sk.timeScale = 1;
            sk.state.SetAnimation(0, data.animation, false);
            roleObject = sk.gameObject;
        }
        else if (armature)
        {
            armature.PlayAnimation(data.animation);
            roleObject = armature.gameObject;
        }
        else
        {
            Debug.LogError("LevelStoryBase: nothing to play " + data.animation + " on in " + name);
            return;
        }

        if (OnPlayAnimationCallBack != null)
        {
            OnPlayAnimationCallBack(roleObject, data.animation);
        }
    }

    /// <summary>
    /// Goes to the next line; after the last one, to the end of the story.
    /// </summary>
    public virtual void Skip()
    {
        if (m_Playing)
        {
            m_TimeLine.Skip();
        }
    }

    /// <summary>
    /// Goes to the end of the story; the lines not yet played are dropped.
    /// </summary>
    public virtual void SkipAll()
    {
        if (m_Playing)
        {
            m_TimeLine.SkipAll();
        }
    }

    protected virtual void OnStoryFinish()
    {
        if (OnStoryEnd != null)
        {
            OnStoryEnd();
        }
    }

    protected IEnumerator DelayCall(float delay, Action callBack)
    {
        yield return new WaitForSeconds(delay);
        if (callBack != null)
        {
            callBack();
        }
    }
}
