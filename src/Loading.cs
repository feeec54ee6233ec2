using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen that covers a scene change. Create puts it up, waits, raises OnLoadStart and
/// loads the scene; the screen outlives the old scene and stays as Loading.current until the new
/// page calls Remove once it is ready.
/// </summary>
public class Loading : MonoBehaviour
{
    /// <summary>
    /// Resources path of the loading screen prefab; without it a bare object stands in.
    /// </summary>
    const string PrefabPath = "Loading";

    /// <summary>
    /// The screen that is up, or null when there is none (e.g. the first scene).
    /// </summary>
    public static Loading current { get; private set; }

    /// <summary>
    /// Raised when the delay is over, just before the scene load starts (never inside Create, so
    /// handlers added after Create returns are called).
    /// </summary>
    public event Action<Loading> OnLoadStart;

    /// <summary>
    /// Raised by Remove after the screen is taken down.
    /// </summary>
    public event Action<Loading> OnRemoved;

    string m_sceneName;
    bool m_removed;

    /// <summary>
    /// Shows the loading screen and loads sceneName after delay seconds (real time).
    /// </summary>
    public static Loading Create(string sceneName, float delay = 0f)
    {
        if (current)
        {
            // A newer request replaces a screen still up; its load is dropped with it.
            Destroy(current.gameObject);
        }

        GameObject prefab = Resources.Load<GameObject>(PrefabPath);
        GameObject screen = prefab ? Instantiate(prefab) : new GameObject(PrefabPath);
        screen.name = PrefabPath;
        Transform t = screen.transform;
        GameObject canvas = GameObject.FindWithTag("Canvas");
        if (canvas)
        {
            // Placed over the canvas like the other overlays, then detached with its world
            // placement kept: a child of the old scene's canvas would be destroyed with it.
            t.SetParent(canvas.transform);
            t.localScale = Vector3.one;
            t.localPosition = Vector3.zero;
            t.SetParent(null, true);
        }
        DontDestroyOnLoad(screen);
        screen.SetActive(true);

        Loading loading = screen.GetComponent<Loading>();
        if (!loading)
        {
            loading = screen.AddComponent<Loading>();
        }
        loading.m_sceneName = sceneName;
        current = loading;
        loading.StartCoroutine(loading.LoadScene(delay));
        return loading;
    }

    IEnumerator LoadScene(float delay)
    {
        // Always yields first, so OnLoadStart comes after Create has returned.
        if (delay > 0f)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        else
        {
            yield return null;
        }
        if (OnLoadStart != null)
        {
            OnLoadStart(this);
        }
        SceneManager.LoadScene(m_sceneName);
    }

    /// <summary>
    /// Takes the screen down, raises OnRemoved, clears current and destroys the screen.
    /// </summary>
    public void Remove()
    {
        if (m_removed)
        {
            return;
        }
        m_removed = true;
        gameObject.SetActive(false);
        if (OnRemoved != null)
        {
            OnRemoved(this);
        }
        if (current == this)
        {
            current = null;
        }
        Destroy(gameObject);
    }
}
