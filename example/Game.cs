/*
 * Runs the game as text: Launch installs the scene builder, resets the engine, loads the menu and
 * runs one frame. Command turns one typed line into stick, button, click, toggle or drag input and
 * advances the frames. Screen prints every active object as an indented tree line. Input given to
 * a frames command lasts only for those frames, after which the two stick axes and the three named
 * buttons are released. The other commands are each followed by exactly one frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: launches the game on the menu, turns the player's typed input into stick,
/// button, click, toggle and drag input, runs the frames and prints the screen as text.
/// </summary>
public static class Game
{
    public static void Launch(bool view2d)
    {
        Scenes.view2d = view2d;
        // LoadScene calls the builder directly, so the builder must be set first.
        SceneManager.sceneBuilder = Scenes.Build;
        Engine.Restart();
        SceneManager.LoadScene("Start");
        // One frame runs Start on the menu scripts before the first screen is printed.
        Engine.Frame();
    }

    /// <summary>
    /// Skips objects of that name that lack a T, and gives null when none is active.
    /// </summary>
    static T Find<T>(string name) where T : Component =>
        Engine.ActiveObjects().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>Runs one line of input; returns an error text, or null.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        switch (words[0])
        {
            // Example: "frames 30 Horizontal=1 Jump" holds the stick right and Jump down for 30
            // frames, which is half a second at 1/60 s each. A count that does not parse falls
            // through to the default error.
            case "frames" when words.Length > 1 && int.TryParse(words[1], out int count):
                foreach (string w in words.Skip(2))
                {
                    string[] pair = w.Split('=');
                    // A word with exactly one '=' sets an axis. Any other word, even one with two
                    // '=', presses a button of that whole name.
                    if (pair.Length == 2) ETCInput.SetAxis(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
                    else ETCInput.SetButton(w, true);
                }
                for (int i = 0; i < count; i++) Engine.Frame();
                // Only these two axes are reset, so any other axis named in the command keeps its
                // value.
                foreach (string name in new[] { "Horizontal", "Vertical" }) ETCInput.SetAxis(name, 0);
                foreach (string name in new[] { "Jump", "FrontJump", "Use" }) ETCInput.SetButton(name, false);
                return null;
            // The when guards also fail for a missing or inactive object, so such lines give the
            // error text rather than throwing.
            case "click" when words.Length == 2 && Find<Button>(words[1]) is Button button:
                button.onClick.Invoke();
                break;
            case "toggle" when words.Length == 3 && Find<Toggle>(words[1]) is Toggle toggle:
                // Any word other than "on" turns the toggle off. The change listener is then
                // called by hand with the new value.
                toggle.isOn = words[2] == "on";
                toggle.onValueChanged.Invoke(toggle.isOn);
                break;
            case "drag" when words.Length == 3 && Find<xuniyaogan>("Joystick") is xuniyaogan stick:
                stick.OnDrag(new PointerEventData { delta = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)) });
                break;
            default:
                return "unknown or unavailable: " + line;
        }
        // The frame lets the scripts react before the screen is printed.
        Engine.Frame();
        return null;
    }

    /// <summary>Each active object with its position and what shows of it.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine($"-- time {Time.time:0.00} timeScale {Time.timeScale} fullScreen {UnityEngine.Screen.fullScreen} volume {AudioListener.volume}" +
            $" | EasyTouch cameras [{string.Join(", ", EasyTouch.cameras.Select(c => c.name))}] autoSelect {EasyTouch.enableAutoSelect}" +
            $" autoUpdate {EasyTouch.autoUpdatePickedObject} pickable 0x{EasyTouch.Get3DPickableLayer().value:X}");
        foreach (var go in Engine.ActiveObjects())
        {
            int depth = 0;
            // ActiveObjects yields each parent before its children, so indenting two spaces per
            // ancestor prints a tree.
            for (var t = go.transform.parent; t != null; t = t.parent) depth++;
            s.Append(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(go.transform.position);
            Vector3 euler = go.transform.eulerAngles;
            if (euler.x != 0 || euler.y != 0 || euler.z != 0) s.Append(" rot ").Append(euler);
            foreach (var c in go.GetComponents<Component>()) s.Append(Describe(c));
            s.AppendLine();
        }
        return s.ToString();
    }

    /// <summary>
    /// Arms are tried in order and the first type match wins. SkinnedMeshRenderer therefore takes
    /// the Renderer arm, and types with no arm, such as a plain Transform, add nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => $" text \"{t.text}\" alpha {t.color.a:0.00}",
        Image i => $" fill {i.fillAmount:0.00}",
        CanvasGroup g => $" alpha {g.alpha:0.00}",
        Toggle t => t.isOn ? " [on]" : " [off]",
        Button => " [button]",
        RectTransform r => $" knob {r.anchoredPosition}",
        Animator a => (a.state == "" ? "" : " state " + a.state) +
            string.Concat(a.parameters.Select(p => $" {p.Key}={(p.Value is float f ? f.ToString("0.00") : p.Value)}")),
        MeshFilter m => " mesh " + m.mesh?.name,
        Renderer r => string.Concat(r.material.colors.Select(p => $" {p.Key} {p.Value}")),
        ParticleSystem p => " emission " + (p.enableEmission ? "on" : "off"),
        AudioSource a => " sound" + (a.enabled ? "" : " off") + (a.isPlaying ? " playing" : "") +
            (a.lastClip != null ? " last " + a.lastClip.name : "") + (a.volume != 1 ? $" volume {a.volume:0.0}" : ""),
        Rigidbody b => $" velocity {b.velocity}",
        PlayerMotor p => $" {p.playerState}" + (p.grounded ? " grounded" : ""),
        MinionsScript m => " " + m.minionState,
        BadBox b => " " + b.boxState + (b.playerDetected ? " playerDetected" : ""),
        _ => "",
    };
}
