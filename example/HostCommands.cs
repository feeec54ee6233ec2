// The host's commands: each goes through the stand-in's pointer and frame loop, so blockers and
// disabled touch apply as in the game.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class HostCommands
{
    /// <summary>
    /// Runs one command line; false once the host should quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "load" when words.Length == 2:
                Load(words[1]);
                break;
            case "tap" when words.Length == 2:
                Tap(words[1]);
                break;
            case "drag" when words.Length == 3 || words.Length == 4:
                Drag(words[1], words[2], words.Length == 4 ? ParseSeconds(words[3]) : 0.5f);
                break;
            case "wait" when words.Length == 2:
                Headless.Wait(ParseSeconds(words[1]));
                break;
            case "tree":
                Headless.Log(Tree());
                break;
            case "open" when words.Length >= 2:
                Open(words);
                break;
            default:
                Headless.Log("unknown command: " + line.Trim());
                break;
        }
        return true;
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Headless.Step(2);
    }

    /// <summary>
    /// Presses and releases the pointer on the named active object; false when there is none.
    /// </summary>
    public static bool Tap(string name)
    {
        GameObject target = Find(name);
        if (target == null || !OnScreen(name, Headless.WorldToScreen(target.transform.position)))
        {
            return false;
        }
        Headless.PointerMove(Headless.WorldToScreen(target.transform.position));
        Headless.Step();
        Headless.PointerDown();
        Headless.Step();
        Headless.PointerUp();
        Headless.Step();
        return true;
    }

    /// <summary>
    /// Presses on one object, moves to the other in ten frames, stirs there for the seconds held
    /// and lets go.
    /// </summary>
    public static bool Drag(string name, string targetName, float held = 0.5f)
    {
        GameObject from = Find(name);
        GameObject to = from == null ? null : Find(targetName);
        if (to == null)
        {
            return false;
        }
        Vector2 start = Headless.WorldToScreen(from.transform.position);
        Vector2 end = Headless.WorldToScreen(to.transform.position);
        if (!OnScreen(name, start))
        {
            return false;
        }
        Headless.PointerMove(start);
        Headless.Step();
        Headless.PointerDown();
        Headless.Step();
        for (int i = 1; i <= 10; i++)
        {
            Headless.PointerMove(Vector2.Lerp(start, end, i / 10f));
            Headless.Step();
        }
        for (int frame = 0; frame * Headless.FrameTime < held; frame++)
        {
            Headless.PointerMove(end + new Vector2(frame % 2 == 0 ? 2 : -2, 0));
            Headless.Step();
        }
        Headless.PointerUp();
        Headless.Step();
        return true;
    }

    /// <summary>
    /// Plays a caller this program lacks: opens a popup, ends or zooms Level 5, places the hidden items,
    /// shows a second bar or sends an indicator event at an object, logging what each hands back.
    /// </summary>
    public static void Open(string[] words)
    {
        switch (words[1])
        {
            case "color":
                var chooser = BasePopUp.Show<ChooseColorPopupConrtoller>("ChooseColorPopup");
                chooser.OnColorClick += index => Headless.Log("color picked " + index);
                chooser.OnColorConfirm += index => Headless.Log("color confirmed " + index);
                break;
            case "puzzle":
                BasePopUp.Show<JigsawSecondPopController>("PuzzlePopup").OnFinished += () => Headless.Log("puzzle finished");
                break;
            case "end":
                EndPopup.Show().OnFinished += () => Headless.Log("end popup finished");
                break;
            case "tip":
                GameTipPopUpController.CreateAlert().Show(string.Join(" ", words.Skip(2)), () => Headless.Log("tip closed"));
                break;
            case "mask":
                LoadingMask.Show(() => Headless.Log("mask shown"), () => Headless.Log("mask hidden"));
                break;
            case "complete" when Level5Reached():
                Level5.LevelPageManager.Instance.gameViewController.gameObject.SendMessage("OnAllToolsDone");
                break;
            case "zoom" when words.Length == 3 && words[2] == "body" && Level5Reached():
                Level5.LevelPageManager.Instance.gameViewController.ZoomInBody();
                break;
            case "zoom" when words.Length == 3 && words[2] == "head" && Level5Reached():
                Level5.LevelPageManager.Instance.gameViewController.ZoomInHead(() => Headless.Log("zoom head done"));
                break;
            case "zoom" when words.Length == 3 && words[2] == "out" && Level5Reached():
                Level5.LevelPageManager.Instance.gameViewController.ZoomOut(() => Headless.Log("zoom out done"));
                break;
            case "hidden":
                HiddenItems.Place(3).OnAllFinished += () => Headless.Log("hidden items all found");
                break;
            case "bar" when words.Length == 3 && GamePageManager.gamePageInstance:
                GamePageManager.gamePageInstance.baseGameUIController.ShowSecondBar(words[2]);
                break;
            case GameIndicatior.EVENT_HIDE_TAP:
            case GameIndicatior.EVENT_HIDE_LEAN:
                Messenger.DispatchEvent(words[1]);
                break;
            case GameIndicatior.EVENT_SHOW_TAP when words.Length > 2:
            case GameIndicatior.EVENT_SHOW_LEAN when words.Length > 2:
            case GameIndicatior.EVENT_SHOW_STAR when words.Length > 2:
            case GameIndicatior.EVENT_SHOW_EAT_PARTICLE when words.Length > 2:
                GameObject at = Find(words[2]);
                if (at != null && words[1] == GameIndicatior.EVENT_SHOW_LEAN)
                {
                    Messenger.DispatchEvent(words[1], at.transform.position, words.Length > 3 && words[3] == "right");
                }
                else if (at != null)
                {
                    Messenger.DispatchEvent(words[1], at.transform.position);
                }
                break;
            default:
                Headless.Log("cannot open " + string.Join(" ", words.Skip(1)) + " here");
                break;
        }
    }

    /// <summary>
    /// Level 5's page is loaded and past its lock.
    /// </summary>
    static bool Level5Reached()
    {
        return Level5.LevelPageManager.Instance && UnlockManager.instance.GetMapRoleUnlockStatus("Level5");
    }

    /// <summary>
    /// A finger touches only the screen: an object slid off it (a tool not yet offered or put away) says so.
    /// </summary>
    static bool OnScreen(string name, Vector2 at)
    {
        bool on = at.x >= 0 && at.y >= 0 && at.x <= Screen.width && at.y <= Screen.height;
        if (!on)
        {
            Headless.Log(name + " is off screen");
        }
        return on;
    }

    /// <summary>
    /// The topmost active object with that name, or whose path ends with it; says so when none.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = Headless.SceneObjects().LastOrDefault(go => go.activeInHierarchy && (go.name == name || PathOf(go).EndsWith("/" + name)));
        if (found == null)
        {
            Headless.Log("no active object named " + name);
        }
        return found;
    }

    /// <summary>
    /// The active objects as an indented list: a headless look at the screen.
    /// </summary>
    public static string Tree()
    {
        var text = new StringBuilder();
        foreach (GameObject go in Headless.SceneObjects())
        {
            if (!go.activeInHierarchy || (go.hideFlags & HideFlags.HideInHierarchy) != 0)
            {
                continue;
            }
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                depth++;
            }
            text.Append(' ', depth * 2).Append(go.name);
            Text label = go.GetComponent<Text>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                text.Append(" \"").Append(label.text).Append('"');
            }
            Bone2D.Armature armature = go.GetComponent<Bone2D.Armature>();
            if (armature != null && !string.IsNullOrEmpty(armature.currentAnimation))
            {
                text.Append(" (").Append(armature.currentAnimation).Append(')');
            }
            text.AppendLine();
        }
        return text.ToString().TrimEnd();
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return "/" + path;
    }

    static float ParseSeconds(string text)
    {
        float seconds;
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 0f;
    }
}
