// The player's commands, one a line: click, press, release, swipe, key, wait, show and prefs. Tests drive the game
// through the same means.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps at most one pressed object between Press and Release, and each command drives the game by
/// holding inputs and running frames through Engine.
/// </summary>
public static class Host
{
    /// <summary>
    /// Set by Press and read and cleared by Release. A Release with nothing pressed still lifts the
    /// mouse button, but it sends no message.
    /// </summary>
    static GameObject pressed;
    /// <summary>
    /// Printed at startup and for any line that matches no case below, including a known command
    /// given the wrong number of words or an unparsable number.
    /// </summary>
    public const string Commands = "commands: click NAME | press NAME | release | swipe NAME DX DY | key KEY | wait SECONDS | show | prefs";

    /// <summary>Starts the player afresh at the scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        // Register returns at once after its first call, so starting again does not add the scenes
        // to the build list twice.
        Scenes.Register();
        Engine.Reset();
        // Cleared so that an object from an earlier run is never released into the new scene.
        pressed = null;
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    public static void Do(string line)
    {
        // Only spaces separate words, and runs of them count as one, so "click  Play" still gives
        // two words. A tab stays inside a word.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and does not print the command list.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "click" when words.Length == 2: Click(words[1]); break;
            case "press" when words.Length == 2: Press(words[1]); break;
            case "release" when words.Length == 1: Release(); break;
            // Both offsets are parsed with the invariant culture, so "1.5" reads the same under
            // any locale; "1,5" fails and falls through to the command list.
            case "swipe" when words.Length == 4 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx)
                && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out var dy): Swipe(words[1], dx, dy); break;
            // This overload of Enum.TryParse is case-sensitive and also accepts numeric strings.
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key): Key(key); break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds): Wait(seconds); break;
            // Unlike the other commands, show ignores any extra words.
            case "show": Console.Write(Show()); break;
            case "prefs": Console.Write(File.Exists(PlayerPrefs.path) ? File.ReadAllText(PlayerPrefs.path) : "no saved prefs\n"); break;
            default: Console.WriteLine(Commands); break;
        }
    }

    /// <summary>Press, then release.</summary>
    public static bool Click(string name)
    {
        // When the object is not found, no release and no frame happen; Find has already printed
        // why.
        if (!Press(name)) return false;
        Release();
        return true;
    }

    /// <summary>Holds the left mouse button down on the object: any object but a Button gets OnMouseDown.</summary>
    public static bool Press(string name)
    {
        var target = Find(name);
        if (target == null) return false;
        pressed = target;
        // A Button gets nothing on the way down and acts only on release.
        Mouse(true, () => { if (target.GetComponent<Button>() == null) target.SendMessage("OnMouseDown"); });
        return true;
    }

    /// <summary>Lets go: the pressed object gets OnMouseUp, or, a Button, clicks if it is interactable and active.</summary>
    public static void Release()
    {
        // Captured and then cleared before the frame runs, so the queued action uses the object
        // pressed at call time even if pressed changes during the frame.
        var target = pressed;
        pressed = null;
        Mouse(false, () =>
        {
            // A release with nothing pressed still runs one frame with the button up.
            if (target == null) return;
            var button = target.GetComponent<Button>();
            // A Button that is not interactable or not active in the hierarchy takes the release
            // silently and sends no OnMouseUp.
            if (button == null) target.SendMessage("OnMouseUp");
            else if (button.interactable && target.activeInHierarchy) button.onClick.Invoke();
        });
    }

    /// <summary>Presses on the object, moves the mouse by dx, dy pixels and releases, a frame each.</summary>
    public static bool Swipe(string name, float dx, float dy)
    {
        // A swipe spans three frames: press, move, release. The offset is added to the mouse
        // position and never undone, so the next command starts where this one ended.
        if (!Press(name)) return false;
        Input.mousePosition += new Vector3(dx, dy, 0);
        Engine.Frame();
        Release();
        return true;
    }

    public static void Key(KeyCode key)
    {
        // The key is down for exactly one frame. Its release is set without a frame, so the next
        // frame, whatever command runs it, sees the key up.
        Input.Hold(key, true);
        Engine.Frame();
        Input.Hold(key, false);
    }

    public static void Wait(float seconds)
    {
        // Turns seconds into a rounded number of Engine.step frames, so waiting 1 second at a step
        // of s runs round(1/s) frames. Zero, negative or very short waits run none, and a quit
        // request stops the loop early.
        for (int i = (int)Math.Round(seconds / Engine.step); i > 0 && !Application.quitRequested; i--) Engine.Frame();
    }

    static GameObject Find(string name)
    {
        var target = GameObject.Find(name);
        // On a miss Find returns null, which Press turns into false.
        if (target == null) Console.WriteLine($"no active object named '{name}'");
        return target;
    }

    static void Mouse(bool down, Action input)
    {
        // The button state is set and the action is queued before the frame runs, so both reach
        // the engine together in that one frame.
        Input.Hold(KeyCode.Mouse0, down);
        Engine.Queue(input);
        Engine.Frame();
    }

    /// <summary>The active scene's name, then its active objects under their parents, with what a player sees on them.</summary>
    public static string Show()
    {
        var text = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
        // The fade appears only above 0.005, with two decimals; otherwise the line just ends.
        text.Append(GUI.cover > 0.005f ? $" fade {GUI.cover:0.00}\n" : "\n");
        // Roots start at depth 1, so they are indented two spaces under the scene line.
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Describe(root, 1, text);
        return text.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder text)
    {
        // An inactive object and its whole subtree are left out.
        if (!go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        var label = go.GetComponent<Text>();
        // A disabled Text is hidden, but a TextMesh is always shown.
        if (label != null && label.enabled) text.Append($" \"{label.text}\"");
        var mesh = go.GetComponent<TextMesh>();
        if (mesh != null) text.Append($" \"{mesh.text}\"");
        var image = go.GetComponent<Image>();
        // An Image wins over a SpriteRenderer: if the object has an Image without a sprite, any
        // SpriteRenderer is not checked.
        var sprite = image != null ? image.sprite : go.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null) text.Append($" [{sprite.name}]");
        // Fill shows only when it is visibly short of full, below 0.995.
        if (image != null && image.fillAmount < 0.995f) text.Append($" fill {image.fillAmount:0.00}");
        var button = go.GetComponent<Button>();
        if (button != null) text.Append(button.interactable ? " (button)" : " (button, off)");
        var scroll = go.GetComponent<ScrollRect>();
        if (scroll != null) text.Append($" scroll {scroll.verticalNormalizedPosition:0.00}");
        var particles = go.GetComponent<ParticleSystem>();
        // Only the constant start size is read.
        if (particles != null) text.Append($" size {particles.main.startSize.constant:0.0}");
        var animator = go.GetComponent<Animator>();
        if (animator != null && animator.currentState != "") text.Append(" anim " + animator.currentState);
        // Prints the world position as a Vector2, dropping z, when the object is moved locally or
        // has a 2D collider, even if that collider sits at the origin.
        if (go.transform.localPosition != Vector3.zero || go.GetComponent<Collider2D>() != null) text.Append(" at " + (Vector2)go.transform.position);
        // Only the x scale is compared, and the comparison is exact.
        if (go.transform.localScale.x != 1) text.Append($" scale {go.transform.localScale.x:0.00}");
        var angles = go.transform.localEulerAngles;
        if (Turned(angles.z)) text.Append($" angle {angles.z:0}");
        if (Turned(angles.x) || Turned(angles.y)) text.Append($" tilt {angles.x:0},{angles.y:0}");
        text.Append('\n');
        for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, text);
    }

    /// <summary>
    /// Euler angles come back in 0 to 360, so values within 0.5 of 0 or of 360 count as unturned:
    /// 359.7 and 0.3 are unturned, while 1 is turned.
    /// </summary>
    static bool Turned(float angle) => Math.Abs(angle) > 0.5f && Math.Abs(angle - 360) > 0.5f;
}
