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

public partial class GameHost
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

    public bool HasQuit => Engine.HasQuit;

    /// <summary>Registers the scenes and runs the first frame, which loads the scene.</summary>
    public void Start(string scene = "SplashScene")
    {
        RegisterScenes();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>
    /// One command: wait SECONDS | click NAME | drag NAME NAME ... | key KEYCODE | tap X Y (a finger at screen pixel X, Y) | type NAME TEXT (into an input field) | look | pause | notify ID | quit.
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
            case "tap" when words.Count == 3 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float y):
                Input.Tap(new Vector2(x, y));
                Engine.Step();
                return "";
            case "type" when words.Count > 2 && Find(words[1])?.GetComponent<UnityEngine.UI.InputField>() is UnityEngine.UI.InputField field:
                field.text = string.Join(" ", words.Skip(2));
                Engine.Step();
                return "";
            case "look":
                return Look();
            case "pause":
                Background(() => { });
                return "";
            case "notify" when words.Count == 2 && int.TryParse(words[1], out int id):
                return Notify(id) ? "" : "no notification " + id;
            case "quit":
                Application.Quit();
                return "";
        }
        return "commands: wait SECONDS | click NAME | drag NAME NAME ... | key KEYCODE | tap X Y | type NAME TEXT | look | pause | notify ID | quit";
    }

    /// <summary>The player taps the scheduled notification id: the app goes to the background and comes back opened from it. False when id is not scheduled.</summary>
    public bool Notify(int id)
    {
        if (!LocalNotification.Scheduled.Any(e => e.Id == id))
        {
            return false;
        }
        Background(() => LocalNotification.Open(id));
        return true;
    }

    /// <summary>The app goes to the background, away happens meanwhile, and the app comes back.</summary>
    static void Background(Action away)
    {
        Engine.Pause(true);
        Engine.Step();
        away();
        Engine.Pause(false);
        Engine.Step();
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    /// <summary>Clicks the object NAME that look shows (name or path end, NAME#K the K-th), then runs a frame. False when there is none or nothing took the click.</summary>
    public bool Click(string name)
    {
        GameObject go = Find(Seen(), name);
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

    /// <summary>The last active object in tree order (the one drawn on top) whose name is NAME or whose path ends with "/NAME"; NAME#K: the K-th of them.</summary>
    public GameObject Find(string name) => Find(Tree(), name);

    static GameObject Find(IEnumerable<(GameObject Object, string Path, int Depth)> objects, string name)
    {
        Match numbered = Regex.Match(name, "^(.+)#([0-9]+)$");
        string end = numbered.Success ? numbered.Groups[1].Value : name;
        var found = objects.Where(t => Ends(t.Path, end)).Select(t => t.Object);
        return numbered.Success ? found.ElementAtOrDefault(int.Parse(numbered.Groups[2].Value) - 1) : found.LastOrDefault();
    }

    /// <summary>The path is end or ends with "/end".</summary>
    static bool Ends(string path, string end) => path == end || path.EndsWith("/" + end);

    /// <summary>
    /// The screen: the active scene's name, then each object that Seen holds, one a line as the shortest path end that
    /// names it alone (else its name and #K, its place among the shown objects of that name), with its text in quotes
    /// and "[click]"; objects in open dialogs come first, marked with the dialog's name. Click takes these names.
    /// </summary>
    public string Look()
    {
        var seen = Seen();
        var sb = new StringBuilder("scene: " + SceneManager.GetActiveScene().name);
        // The ad SDK's native video icon, drawn over the game while it shows: its rectangle, for tap.
        if (UnityEngine.Android.UnityCallAug.VideoIcon is Rect icon)
        {
            sb.Append($"\nvideo icon (native, over the screen): x {icon.xMin}-{icon.xMax}, y {icon.yMin}-{icon.yMax} [tap]");
        }
        foreach (var (go, path, _) in seen.OrderBy(t => t.Object.GetComponentInParent<Dialog>() == null))
        {
            string[] parts = path.Split('/');
            string name = Enumerable.Range(1, parts.Length).Select(n => string.Join("/", parts.Skip(parts.Length - n)))
                .FirstOrDefault(end => seen.Count(t => Ends(t.Path, end)) == 1)
                ?? parts.Last() + "#" + (seen.Where(t => Ends(t.Path, parts.Last())).ToList().FindIndex(t => t.Object == go) + 1);
            string text = Text(go);
            Dialog dialog = go.GetComponentInParent<Dialog>();
            sb.Append('\n').Append(dialog != null ? "[" + dialog.name + "] " : "").Append(name)
                .Append(string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"").Append(Clickable(go) ? " [click]" : "");
        }
        return sb.ToString();
    }

    /// <summary>What look shows: active objects in tree order that show a text or take a click, none under a faded-out CanvasGroup.</summary>
    List<(GameObject Object, string Path, int Depth)> Seen() =>
        Tree().Where(t => (!string.IsNullOrEmpty(Text(t.Object)) || Clickable(t.Object)) && !Faded(t.Object.transform)).ToList();

    static string Text(GameObject go) => go.GetComponent<UnityEngine.UI.Text>()?.text ?? go.GetComponent<UnityEngine.UI.InputField>()?.text;

    static bool Clickable(GameObject go) => go.GetComponent<IPointerClickHandler>() != null || go.GetComponent<IPointerDownHandler>() != null;

    /// <summary>Under a CanvasGroup with alpha 0: not seen.</summary>
    static bool Faded(Transform t) => t != null && (t.GetComponent<CanvasGroup>()?.alpha == 0 || Faded(t.parent));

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
