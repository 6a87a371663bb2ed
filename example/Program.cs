/*
 * Builds the game through Game.Setup, loads StartScene, then drives the game from standard input.
 * Run parses each line into a command that makes Host load a scene, simulate touches, press the
 * back key, wait, or print what the current scene shows. Every touch and key press is followed by
 * Host.Step, so each input phase gets its own step. Tap and the show commands look objects up by
 * name among Host.SceneObjects. ScreenPoint decides where a tap lands, so only GUI textures and
 * objects that a camera sees and whose collider its ray hits first can be tapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Opens the start scene, then reads commands, one a line, and turns them into touches, the back
/// key and time (see the README for the list).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Game.Setup();
        Host.LoadScene("StartScene");
        string line;
        // The loop ends on "quit", on end of input (ReadLine returns null), or when
        // Host.quitRequested is set. An exception from one command is printed, and reading
        // continues.
        while (!Host.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Carries out one typed command.
    /// </summary>
    public static void Run(string line)
    {
        // The command is the text before the first space. The rest, trimmed and stripped of
        // surrounding quotes, is the argument, so 'tap "Play"' gives command tap and argument
        // Play.
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim().Trim('"');
        float seconds;
        switch (command)
        {
            case "":
                break;
            case "load":
                Application.LoadLevel(arg);
                Host.Step();
                break;
            case "tap":
                Tap(arg);
                break;
            // A swipe runs 300 pixels left or right from the screen centre in three steps: Began
            // at the centre, then Moved and Ended at the end point. On a 1280-wide screen a right
            // swipe goes from x 640 to 940. Any other argument falls through to default.
            case "swipe" when arg == "left" || arg == "right":
                Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector2 to = from + new Vector2(arg == "left" ? -300 : 300, 0);
                Touch(from, TouchPhase.Began);
                Touch(to, TouchPhase.Moved);
                Touch(to, TouchPhase.Ended);
                break;
            case "back":
                Host.HoldKey(KeyCode.Escape);
                Host.Step();
                break;
            // wait takes only an invariant-culture number such as 0.5. A number that fails to
            // parse falls to default and is reported as an unknown command.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                Host.Wait(seconds);
                break;
            case "show":
                if (arg == "")
                {
                    ShowScene();
                }
                else
                {
                    ShowObject(arg);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Touch(Vector2 position, TouchPhase phase)
    {
        // Each call sends one touch with id 0 and then steps once, so each phase gets its own
        // step.
        Host.SetTouches(new Touch(0, position, phase));
        Host.Step();
    }

    static void Tap(string name)
    {
        // Inactive objects are skipped. Among the active objects with that name, only the first
        // with a usable screen point is tapped, with Began then Ended at that point.
        List<GameObject> found = Named(name).Where(g => g.activeInHierarchy).ToList();
        if (found.Count == 0)
        {
            Console.WriteLine("no active object named " + name);
            return;
        }
        foreach (GameObject go in found)
        {
            Vector2 point;
            if (ScreenPoint(go, out point))
            {
                Touch(point, TouchPhase.Began);
                Touch(point, TouchPhase.Ended);
                return;
            }
        }
        Console.WriteLine(name + " cannot be tapped");
    }

    // A GUI element is touched at its viewport position; anything else where a camera sees it and
    // a ray from that screen point hits it first.
    static bool ScreenPoint(GameObject go, out Vector2 point)
    {
        Vector3 p = go.transform.position;
        if (go.GetComponent<GUITexture>() != null)
        {
            // A GUI texture's transform position is a viewport point, so x 0.93 on a 1280-wide
            // screen maps to pixel 1190.4.
            point = new Vector2(p.x * Screen.width, p.y * Screen.height);
            return true;
        }
        // Each camera is tried in turn. The point must be in front of the camera (z > 0) and
        // inside the screen, and the ray from it must hit this object's own transform first. An
        // object whose collider is only on a child, or that is covered by another collider, fails.
        foreach (Camera cam in Camera.allCameras)
        {
            Vector3 s = cam.WorldToScreenPoint(p);
            RaycastHit hit;
            if (s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height
                && Physics.Raycast(cam.ScreenPointToRay(s), out hit, cam.farClipPlane, -1) && hit.transform == go.transform)
            {
                point = s;
                return true;
            }
        }
        point = Vector2.zero;
        return false;
    }

    static IEnumerable<GameObject> Named(string name)
    {
        // Null entries are dropped, and the result is copied into a list before it is returned.
        return Host.SceneObjects().Where(g => g != null && g.name == name).ToList();
    }

    static void ShowScene()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Only active objects with text, a GUI texture, or a collider plus a touch handler are
        // listed. Quoted text shows newlines as \n.
        foreach (GameObject go in Host.SceneObjects().ToList())
        {
            if (go == null || !go.activeInHierarchy)
            {
                continue;
            }
            string text = Text(go);
            GUITexture gui = go.GetComponent<GUITexture>();
            Collider collider = go.GetComponent<Collider>();
            bool button = collider != null && TakesTouches(go);
            if (text == null && gui == null && !button)
            {
                continue;
            }
            Console.WriteLine("  " + go.name
                + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : "")
                + (gui != null ? (gui.enabled ? " [gui]" : " [gui off]") : "")
                + (button ? (collider.enabled ? " [button]" : " [button off]") : ""));
        }
    }

    static void ShowObject(string name)
    {
        // OrderBy is stable and puts active objects first, so among objects sharing the name the
        // first active one is reported, or else the first inactive one.
        GameObject go = Named(name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (go == null)
        {
            Console.WriteLine("no object named " + name);
            return;
        }
        Vector3 p = go.transform.position;
        string line = name + ": active " + go.activeInHierarchy
            + string.Format(CultureInfo.InvariantCulture, ", position ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
        Vector3 r = go.transform.eulerAngles;
        // Rotation is printed only when at least one angle is nonzero.
        if (r != Vector3.zero)
        {
            line += string.Format(CultureInfo.InvariantCulture, ", rotation ({0:0.#}, {1:0.#}, {2:0.#})", r.x, r.y, r.z);
        }
        string text = Text(go);
        if (text != null)
        {
            line += ", text \"" + text.Replace("\n", "\\n") + "\"";
        }
        if (go.renderer != null)
        {
            line += ", renderer " + (go.renderer.enabled ? "on" : "off");
        }
        if (go.guiTexture != null)
        {
            line += ", gui " + (go.guiTexture.enabled ? "on" : "off");
        }
        if (go.collider != null)
        {
            line += ", collider " + (go.collider.enabled ? "on" : "off");
        }
        if (go.audio != null)
        {
            line += ", audio " + (go.audio.isPlaying ? "playing" : "stopped") + (go.audio.mute ? " muted" : "");
        }
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            line += ", particles " + particles.particleCount;
        }
        if (go.animation != null)
        {
            // Collects the name of every animation state that is currently playing, joined with
            // commas.
            string[] playing = go.animation.Cast<AnimationState>().Where(s => go.animation.IsPlaying(s.name)).Select(s => s.name).ToArray();
            line += ", animation " + (playing.Length > 0 ? "playing " + string.Join(", ", playing) : "stopped");
        }
        Console.WriteLine(line);
    }

    static string Text(GameObject go)
    {
        // A TextMesh takes precedence over a GUIText, and null means the object has neither.
        TextMesh tm = go.GetComponent<TextMesh>();
        if (tm != null)
        {
            return tm.text;
        }
        GUIText gt = go.GetComponent<GUIText>();
        return gt != null ? gt.text : null;
    }

    // A script takes touches when it has OnTouchDown (single touch) or TouchDown (multitouch).
    static bool TakesTouches(GameObject go)
    {
        // Only scripts on go itself count; scripts on children, which GetComponentsInChildren also
        // returns, are skipped. The walk up each base class with DeclaredOnly also finds private
        // handlers declared on a base class, which a single GetMethods call on the script's own
        // type would not return.
        foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (script.gameObject != go)
            {
                continue;
            }
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                if (t.GetMethods(flags).Any(m => m.Name == "OnTouchDown" || m.Name == "TouchDown"))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
