// The host's part: what Unity's scenes, player loop and touch screen do for the game. Builds each scene's objects
// in code (fields set before they are activated, as a scene file's are), keeps the boot objects across scenes,
// runs frames and passes the typed input on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Host
{
    // A frame: a fixed step, so that runs repeat, which unlike 1/30 s divides none of the game's whole-second times
    // (a wave's start time would fall on a frame's end and pass its check twice; Unity's frame times don't line up so).
    public const float FrameTime = 0.0334f;

    // The game reads its files relative to the Unity project root, src/.
    public static void EnterProjectRoot()
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets")))
            {
                Directory.SetCurrentDirectory(Path.Combine(d.FullName, "src"));
                return;
            }
    }

    // The game server's stand-in: the config file in stubs/, by a file URL on this machine.
    public static string ConfigUrl { get { return new Uri(Path.GetFullPath("../stubs/Config.txt")).AbsoluteUri; } }

    public static void Run(float seconds) { Engine.Run(seconds, FrameTime); }

    // The boot objects, kept alive across scenes; then the Start scene.
    public static void Boot(string firstScene = "Start")
    {
        RegisterScenes();
        GameObject boot = Make("Boot");
        StaticDataMgr data = boot.AddComponent<StaticDataMgr>();
        data.mUrl_TapTap = ConfigUrl;
        boot.AddComponent<StrMgr>();
        boot.AddComponent<GlobalData>();
        boot.AddComponent<TimeMgr>();
        UnityEngine.Object.DontDestroyOnLoad(boot);
        boot.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
        Engine.Frame(FrameTime);
    }

    static void RegisterScenes()
    {
        Engine.RegisterScene("Start", BuildStart);
        Engine.RegisterScene("DiaLogScenes", BuildDailyReward);
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", BuildGame);
        RegisterPrefabs();
    }

    // The editor tool's part: read the tables in tool mode, then write the encrypted bins.
    public static bool Convert()
    {
        mConverted = false;
        GameObject reader = Engine.Asset(new GameObject("XmlDataReader"));
        reader.AddComponent<XmlDataReader>();
        GameObject tool = Make("Tool");
        StaticDataMgr data = tool.AddComponent<StaticDataMgr>();
        data.forToolMode = true;
        data.mUrl_TapTap = ConfigUrl;
        data.xmlDataReaderPrefab = reader;
        tool.SetActive(true);
        data.StartCoroutine(ConvertAll(data));
        for (int i = 0; i < 10000 && !mConverted; i++) Engine.Frame(FrameTime);
        return mConverted;
    }

    static bool mConverted;
    static IEnumerator ConvertAll(StaticDataMgr data)
    {
        yield return data.StartCoroutine(data.LoadData());
        yield return data.StartCoroutine(data.ConvertData());
        mConverted = true;
    }

    // ---- the typed commands ----

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "click": Click(w[1]); Run(0.1f); break;
                case "hold": Hold(w[1], F(w[2])); break;
                case "touch": Touch(F(w[1]), F(w[2]), F(w[3])); break;
                case "wait": Run(F(w[1])); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (IndexOutOfRangeException) { Console.WriteLine("usage: click NAME | hold NAME SECONDS | touch X Y SECONDS | wait SECONDS | show"); }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("no active object named " + name);
        return go;
    }

    // A tap on a button, a toggle or an object with pointer handlers; none reaches a disabled or non-interactable one.
    public static bool Click(string name)
    {
        GameObject go = Find(name);
        if (go == null) return false;
        Button b = go.GetComponent<Button>();
        Toggle t = go.GetComponent<Toggle>();
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if ((b != null && (!b.interactable || !b.enabled)) || (t != null && !t.interactable)) { Console.WriteLine(name + " is not interactable"); return false; }
        if (trigger != null) { trigger.OnPointerDown(new PointerEventData()); trigger.OnPointerUp(new PointerEventData()); trigger.OnPointerClick(new PointerEventData()); }
        if (t != null) { t.isOn = !t.isOn; t.onValueChanged.Invoke(t.isOn); }
        if (b != null) b.onClick.Invoke();
        return true;
    }

    // Press, frames, release.
    public static void Hold(string name, float seconds)
    {
        GameObject go = Find(name);
        EventTrigger trigger = go == null ? null : go.GetComponent<EventTrigger>();
        if (trigger == null) { Console.WriteLine(name + " takes no press"); return; }
        trigger.OnPointerDown(new PointerEventData());
        Run(seconds);
        trigger.OnPointerUp(new PointerEventData());
        Run(0.1f);
    }

    // A finger on the screen at X Y (pixels of a 1280x720 screen) for the time given.
    public static void Touch(float x, float y, float seconds)
    {
        Input.SetTouch(x, y, TouchPhase.Stationary);
        Run(seconds);
        Input.Clear();
        Run(0.1f);
    }

    public static void Show()
    {
        Console.WriteLine("scene: " + Engine.mSceneName + "   coins: " + GlobalData.GetCoin());
        foreach (Text t in Engine.Objects().Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled))
            if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " "));
    }

    // ---- building scenes ----

    public static GameObject Make(string name, Transform parent = null, bool active = false)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent, true).AddComponent<T>();
    }

    public static Button MakeButton(string name, Transform parent, Action onClick)
    {
        Button b = Make<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        b.onClick.AddListener(() => onClick());
        return b;
    }

    // The UI fields that a script (or a [Serializable] state it holds) only writes: a blank object each (Text, Image,
    // Button, Toggle, GameObject, ...), under the given parent, named after the field.
    public static void Blank(object c, Transform parent)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Make(f.Name, parent, true));
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || typeof(Graphic).IsAssignableFrom(f.FieldType) || typeof(Selectable).IsAssignableFrom(f.FieldType))
                f.SetValue(c, Make(f.Name, parent, true).AddComponent(f.FieldType));
        }
    }
}
