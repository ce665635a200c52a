// The host's part, not the game's: loads the scene, runs the frames, passes the player's input on
// and prints what the screen shows. Commands come one a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds one scene and a clock. The constructor runs a frame before Main prints the first status,
/// so every Start method has run by then.
/// </summary>
public class Host
{
    /// <summary>
    /// Do returns this text for an empty line, an unknown word, or a tap or wait with the wrong
    /// number of words or with numbers that don't parse.
    /// </summary>
    public const string Usage = "commands: play, tutorial, jump, kick, tap X Y, pause, resume, open, close, wait S, quit";
    public Scene scene;
    public float time;

    public static void Main()
    {
        // This sets the culture for threads that have not chosen one. The constructor also sets
        // the current thread's culture, so the numbers parsed in Do and printed in Status use a
        // dot for decimals.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        var host = new Host();
        Console.WriteLine(host.Status());
        string line;
        // Reading stops at end of input or at a line that reads quit once trimmed. Every other
        // line, blank ones included, gets a reply.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(host.Do(line));
    }

    /// <summary>Loads the scene as Unity would and shows its first frame.</summary>
    public Host()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The screen is fixed at 1920 by 1080, which tap uses to turn viewport fractions into
        // pixels. A frame lasts 1/60 s, so wait 1 runs 60 frames.
        Screen.width = 1920;
        Screen.height = 1080;
        Time.deltaTime = 1f / 60f;
        // Order matters here. NewScene clears what an earlier scene left, Scene builds every
        // object, and Load sends Awake so the static instance fields exist. The first frame then
        // runs Start and Update.
        Engine.NewScene();
        scene = new Scene();
        Engine.Load();
        Frame();
    }

    public void Frame()
    {
        Engine.RunFrame();
        time += Time.deltaTime;
    }

    /// <summary>Runs one command and returns the status line, or the usage for an unknown command.</summary>
    public string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            // The loop rounds seconds*60 to the nearest frame count, and the 0.5 keeps float error
            // from adding a frame: 1 gives 60 frames, 0.01 gives 1, and 0.005 gives none. The
            // clamp caps a wait at 3600 s and turns a negative wait into none. NaN also parses and
            // runs no frames.
            for (int i = 0; i < Mathf.Clamp(seconds, 0, 3600) * 60f - 0.5f; i++) Frame();
            return Status();
        }
        if (command == "tap" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            // X and Y are world coordinates. The camera maps them to viewport fractions, which are
            // scaled to pixels, so the point at the camera's centre becomes 960,540. The touch is
            // only queued here and counts in the frame run below.
            Vector3 view = Camera.main.WorldToViewportPoint(new Vector3(x, y, 0));
            Input.touches.Add(new Touch { position = new Vector2(view.x * Screen.width, view.y * Screen.height), phase = TouchPhase.Began });
        }
        else if (command == "play") MenuControll.instance.Play();
        else if (command == "tutorial") MenuControll.instance.PlayTutorial();
        else if (command == "jump") scene.jump_button.GetComponent<ButtonControll>().OnPointerDown(new PointerEventData());
        else if (command == "kick") scene.kick_button.GetComponent<ButtonControll>().OnPointerDown(new PointerEventData());
        else if (command == "pause") GameControll.instance.Pause();
        else if (command == "resume") GameControll.instance.Resume();
        else if (command == "open" && AdvertismentControll.instance.isShowing) AdvertismentControll.instance.OpenURL(Scene.ad_url);
        else if (command == "close" && AdvertismentControll.instance.isShowing) AdvertismentControll.instance.HideAdd();
        else if (command != "open" && command != "close") return Usage;
        // Every accepted command advances one frame so its effect shows. Open and close while no
        // ad is showing do nothing, but they still get this frame instead of the usage text.
        Frame();
        return Status();
    }

    static string P(Vector3 v) => $"{v.x:0.00},{v.y:0.00}";

    /// <summary>One line of what the screen shows.</summary>
    public string Status()
    {
        Camera cam = Camera.main;
        // This test is horizontal only: a point is in view when its viewport x lies between 0 and
        // 1, whatever its height.
        bool InView(Vector3 p) => Mathf.Abs(cam.WorldToViewportPoint(p).x - 0.5f) <= 0.5f;
        var player = PlayerControll.instance;
        var parts = new List<string>
        {
            $"t {time:0.00}",
            $"runner {P(player.transform.position)} {player.motion}",
            $"speed {GameControll.instance.GetSpeed():0.##}",
            $"score {CameraControll.instance.text_score.text}",
        };
        // pos_hook is non-public, so it is read by reflection. If RopeControll renames the field,
        // GetField gives null and this line throws.
        if (player.isRope)
            parts.Add("hook " + P((Vector3)typeof(RopeControll).GetField("pos_hook", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RopeControll.instance)));
        foreach (var crack in Engine.FindAll<BrockenWallControll>().Where(c => InView(c.transform.position)))
            parts.Add("crack " + P(crack.transform.position));
        foreach (var pointer in Engine.FindAll<PointerControll>())
            parts.Add("pointer " + P(pointer.transform.position));
        parts.Add("menu figure " + P(cam.WorldToViewportPoint(PlayerMenuControll.instance.transform.position)));
        parts.Add("menu clouds " + string.Join(" ", Engine.FindAll<UICloudControll>().Select(c => $"{c.GetComponent<RectTransform>().anchoredPosition3D.x:0}")));
        if (PauseMenuControll.instance.back.activeSelf) parts.Add($"pause menu {PauseMenuControll.instance.alpha_current_state:0.00}");
        if (ResumeMenu.instance.time_text.gameObject.activeInHierarchy) parts.Add("count " + ResumeMenu.instance.time_text.text);
        if (MenuControll.instance.stats_text.gameObject.activeInHierarchy) parts.Add("stats " + MenuControll.instance.stats_text.text);
        if (AdvertismentControll.instance.isShowing) parts.Add("ad");
        // The bool test skips destroyed blocks. A block is listed while any part of it spans the
        // view horizontally, written as min..max^top, so a block from 2 to 12 with top 0 reads
        // 2.0..12.0^0.0.
        parts.Add("blocks " + string.Join(" ", WorldControll.instance.blocks.Where(b => b)
            .Select(b => b.GetComponent<BoxCollider2D>().bounds)
            .Where(b => cam.WorldToViewportPoint(b.max).x >= 0 && cam.WorldToViewportPoint(b.min).x <= 1)
            .Select(b => $"{b.min.x:0.0}..{b.max.x:0.0}^{b.max.y:0.0}")));
        parts.Add("zombies " + string.Join(" ", Engine.FindAll<ZombieControll>().Where(z => InView(z.transform.position)).Select(z => P(z.transform.position))));
        // These three texts already have their own parts, so the catch-all below leaves them out,
        // along with empty texts and button labels.
        var shown = new Text[] { CameraControll.instance.text_score, ResumeMenu.instance.time_text, MenuControll.instance.stats_text };
        var texts = Engine.FindAll<Text>().Where(t => !shown.Contains(t) && t.text != "" && !t.transform.parent.GetComponent<Button>());
        parts.Add("texts " + string.Join(" ", texts.Select(t => $"\"{t.text}\"")));
        return string.Join(" | ", parts);
    }
}
