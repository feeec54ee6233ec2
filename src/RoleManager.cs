/*
 * Keeps the player's chosen slime shape index and interaction type in one GameObject that persists
 * across scene loads.
 */
using Bone2D;
using UnityEngine;
using DG.Tweening;

public class RoleManager : MonoBehaviour
{
    public enum SlimeInteraction
    {
        None0 = 0,
        Click1 = 1,
        Jiggle2 = 2,
        Squish3 = 3,
        Press4 = 4,
        Stretch5 = 5,
        Sticky6 = 6,
        Slice7 = 7
    }

    static RoleManager m_instance;
    public static RoleManager Instance
    {
        get
        {
            // If no instance exists, a new GameObject gets the component. AddComponent runs Awake
            // right away, which registers the new component as m_instance and renames the object.
            if (m_instance == null)
            {
                var temp = new GameObject();
                return temp.AddComponent<RoleManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Zero-based shape choice, written by the glitter selection in GameViewController.
    /// </summary>
    public int currentShapeIndex = 0;
    public SlimeInteraction currentInteraction = SlimeInteraction.Squish3;

    void Awake()
    {
        // A second RoleManager destroys its own GameObject, so the first one stays.
        if (m_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            name = "[RoleManager]";
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
