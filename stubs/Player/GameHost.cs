// The host (stand-in for the Unity player): registers the scene table, runs frames and delivers the player's actions; tests drive it in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameHost
{
    /// <summary>dataFolder: Application.persistentDataPath (PlayerPrefs and saved data); null keeps the default.</summary>
    public GameHost(string dataFolder = null)
    {
        if (dataFolder != null)
        {
            Application.persistentDataPath = dataFolder;
        }
        // Scene and prefab scripts are looked up by name, so the game assembly must be loaded.
        AssemblyLoadContext.GetLoadContext(typeof(GameHost).Assembly).LoadFromAssemblyName(new AssemblyName("WordCrossy"));
    }

    public IReadOnlyList<string> Errors => Engine.Errors;
    public bool HasQuit => Engine.HasQuit;

    /// <summary>The scene table: root objects and their scripts (by name; scripts not in the build are skipped when the scene loads).</summary>
    public void RegisterScenes()
    {
        string[] hints = { "SkillManager", "NormalHint", "SpecificHint", "MultiHint", "ComboManager", "ObjectPool" };
        string[] audio = { "Sound", "Music" };
        SceneManager.RegisterScene("SplashScene", Roots("Skip", "LogoSwitch"));
        SceneManager.RegisterScene("Init", Roots("StartApp", "Main", "AppConnectSer", "LoginBgController", "StaticUI", "DialogController", "PromoteController").Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("Login", Roots("LoginSceneController", "LoginSceneAdapt", "SettingButtonScript").Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("Map", Roots("MapView", "MapWorld", "MapSidebar", "MapSlideButton", "MapActivityCanvas")
            .Append(Root("MapDailySlider", "DailySelectController")).Concat(Roots("MapPiggyBankButton", "MapSceneAdapt")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("PlayScene", Roots(hints).Prepend(Root("LevelMaster", "ClassicGame"))
            .Concat(Roots("GameAniComp", "ScorePack", "ExtraWordComponent", "FenbeTor.WinDialog", "FenbeTor.UserGuid", "CellPool", "PlaySceneAdapt")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("DailyGameScene", Roots(hints).Prepend(Root("LevelMaster", "DailyGame"))
            .Concat(Roots("DailyProgressBar", "Flower", "FenbeTor.DailyWinDialog")).Concat(Roots(audio)).ToArray());
        SceneManager.RegisterScene("ButterFlyGameScene", Roots("ItemPool", "ObjectPool").Prepend(Root("LevelMaster", "ButterFlyGame")).Concat(Roots(audio)).ToArray());
    }

    /// <summary>A root object named after its first script (without namespace).</summary>
    static (string, string[]) Root(params string[] scripts) => (scripts[0].Split('.').Last(), scripts);

    static (string, string[])[] Roots(params string[] scripts) => scripts.Select(s => Root(s)).ToArray();

    /// <summary>Registers the scenes and runs the first frame, which loads the scene.</summary>
    public void Start(string scene = "SplashScene")
    {
        RegisterScenes();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>
    /// One command: wait SECONDS | click NAME | drag NAME NAME ... | key KEYCODE | look | pause | quit.
    /// Names may be quoted. Returns what to show ("" when nothing).
    /// </summary>
    public string Execute(string line)
    {
        var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToList();
        if (words.Count == 0)
        {
            return "";
        }
        string rest = line.Trim().Substring(words[0].Length).Trim().Trim('"');
        switch (words[0])
        {
            case "wait" when words.Count == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                return "";
            case "click" when rest.Length > 0:
                return Click(rest) ? "" : "cannot click " + rest;
            case "drag" when words.Count > 2:
                var missing = words.Skip(1).Where(w => Find(w) == null).ToList();
                if (missing.Count > 0)
                {
                    return "no active object " + string.Join(", ", missing);
                }
                Drag(words.Skip(1).ToArray());
                return "";
            case "key" when words.Count == 2 && Enum.TryParse(words[1], true, out KeyCode key):
                Key(key);
                return "";
            case "look":
                return Look();
            case "pause":
                Engine.Pause(true);
                Engine.Step();
                Engine.Pause(false);
                Engine.Step();
                return "";
            case "quit":
                Application.Quit();
                return "";
        }
        return "commands: wait SECONDS | click NAME | drag NAME NAME ... | key KEYCODE | look | pause | quit";
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Clicks the active object NAME (name or path end), then runs a frame. False when there is none or nothing took the click.</summary>
    public bool Click(string name)
    {
        GameObject go = Find(name);
        bool taken = go != null && PointerInput.Click(go);
        Engine.Step();
        return taken;
    }

    public void Drag(params string[] names)
    {
        PointerInput.Drag(names.Select(Find).ToList());
        Engine.Step();
    }

    /// <summary>The key is down during the next frame, which runs.</summary>
    public void Key(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
    }

    /// <summary>The last active object in tree order (the one drawn on top) whose name is NAME or whose path ends with "/NAME".</summary>
    public GameObject Find(string name) => Tree().LastOrDefault(t => t.Path == name || t.Path.EndsWith("/" + name)).Object;

    /// <summary>The active scene's name, then its active objects and those kept across scenes, indented, with the contents of Text components.</summary>
    public string Look()
    {
        var sb = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (var (go, path, depth) in Tree())
        {
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponents<Component>().Where(IsText))
            {
                sb.Append(" \"").Append(ReadText(c)).Append('"');
            }
            sb.Append('\n');
        }
        return sb.ToString().TrimEnd();
    }

    static bool IsText(Component c)
    {
        for (Type t = c.GetType(); t != null; t = t.BaseType)
        {
            if (t.FullName == "UnityEngine.UI.Text")
            {
                return true;
            }
        }
        return false;
    }

    static object ReadText(Component c)
    {
        Type t = c.GetType();
        return t.GetProperty("text")?.GetValue(c) ?? t.GetField("text")?.GetValue(c);
    }

    /// <summary>Active objects depth-first: the active scene's roots, then the other roots (DontDestroyOnLoad).</summary>
    IEnumerable<(GameObject Object, string Path, int Depth)> Tree()
    {
        var sceneRoots = SceneManager.GetActiveScene().GetRootGameObjects();
        var others = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).Except(sceneRoots);
        return sceneRoots.Concat(others).Where(go => go.activeInHierarchy).SelectMany(go => Walk(go, go.name, 0)).ToList();
    }

    static IEnumerable<(GameObject, string, int)> Walk(GameObject go, string path, int depth)
    {
        yield return (go, path, depth);
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                foreach (var item in Walk(child.gameObject, path + "/" + child.name, depth + 1))
                {
                    yield return item;
                }
            }
        }
    }
}
