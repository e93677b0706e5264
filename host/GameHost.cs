using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part and no more: starts the game from the title scene on a save folder, runs the frame
/// loop and turns typed lines into the player's taps. The tests drive the game through it too.
/// </summary>
public class GameHost
{
    static List<(FieldInfo field, object value)> _staticStart;

    bool _quit;

    public TextWriter Output { get; }

    /// <summary>
    /// Clears what an earlier run left (the engine's objects, the game's static state), then loads
    /// the title scene, which goes on to the main scene; returns once the main scene has started.
    /// </summary>
    public GameHost(string dataDir, bool testMode = false, TextWriter output = null)
    {
        Output = output ?? Console.Out;
        Engine.Reset();
        ResetStatics();
        Engine.DataPath = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(Engine.DataPath);
        Engine.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        // The device clock does not go back when the game starts again: the time "away" moved it
        // on is kept beside the save.
        if (File.Exists(ClockFile))
        {
            Engine.ClockOffset = TimeSpan.FromSeconds(double.Parse(File.ReadAllText(ClockFile), CultureInfo.InvariantCulture));
        }
        HostScenes.TestMode = testMode;
        Engine.RegisterScene(0, "Title", HostScenes.BuildTitle);
        Engine.RegisterScene(1, "Main", HostScenes.BuildMain);
        Engine.LoadScene(0);
        for (int i = 0; i < 10 && SceneManager.GetActiveScene().buildIndex != 1; i++)
        {
            Engine.Step();
        }
        // One more frame, so the main scene's Starts have run.
        Engine.Step();
    }

    static string ClockFile => Path.Combine(Engine.DataPath, "HostClock.txt");

    /// <summary>
    /// The game's static fields as they were when the first host began (singletons, events and
    /// instances null, tables as initialised), put back for each new host.
    /// </summary>
    static void ResetStatics()
    {
        if (_staticStart == null)
        {
            var types = new HashSet<Type>();
            foreach (Type type in typeof(GameSystem).Assembly.GetTypes())
            {
                for (Type t = type; t != null && t.Assembly == typeof(GameSystem).Assembly; t = t.BaseType)
                {
                    if (!t.ContainsGenericParameters)
                    {
                        types.Add(t);
                    }
                }
            }
            _staticStart = types
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => (f, Copy(f.GetValue(null)))).ToList();
            return;
        }
        foreach (var (field, value) in _staticStart)
        {
            field.SetValue(null, Copy(value));
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value is IDictionary dictionary)
        {
            var copy = (IDictionary)Activator.CreateInstance(value.GetType());
            foreach (DictionaryEntry entry in dictionary)
            {
                copy[entry.Key] = entry.Value;
            }
            return copy;
        }
        if (value is IList list)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                copy.Add(item);
            }
            return copy;
        }
        return value;
    }

    /// <summary>
    /// Runs one command line; false once the game has quit. Every command but wait and show is
    /// followed by one frame, so the game reacts.
    /// </summary>
    public bool Execute(string line)
    {
        if (_quit)
        {
            return false;
        }
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        string[] words = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words[0].ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "show":
                    Output.Write(Show());
                    return true;
                case "wait":
                    Engine.Run(Number(words, 1));
                    break;
                case "quit":
                    Engine.Quit();
                    break;
                default:
                    try
                    {
                        Command(command, words);
                    }
                    catch (Exception e) when (!(e is CommandError))
                    {
                        // A failing handler is printed and the frame goes on, as in Unity.
                        Debug.LogException(e);
                    }
                    Engine.Step();
                    break;
            }
        }
        catch (CommandError e)
        {
            Output.WriteLine(e.Message);
        }
        if (Engine.QuitRequested)
        {
            _quit = true;
        }
        return !_quit;
    }

    /// <summary>
    /// A command that names nothing, or is malformed: said, and the host goes on.
    /// </summary>
    class CommandError : Exception
    {
        public CommandError(string message) : base(message)
        {
        }
    }

    void Command(string command, string[] words)
    {
        switch (command)
        {
            case "tap":
                {
                    GameObject go = Lookup(Word(words, 1), out string problem) ?? throw new CommandError(problem);
                    if (!PointerInput.Tap(go))
                    {
                        Output.WriteLine(Word(words, 1) + " does not respond");
                    }
                    break;
                }
            case "open":
                {
                    int stand = StandNumber(words, 1);
                    Box box = BoxOn(stand) ?? throw new CommandError("no box on stand " + stand);
                    if (!PointerInput.Tap(box.gameObject))
                    {
                        Output.WriteLine("the box on stand " + stand + " does not respond");
                    }
                    break;
                }
            case "drag":
                {
                    int from = StandNumber(words, 1);
                    int to = StandNumber(words, 2);
                    Cat cat = CatOn(from) ?? throw new CommandError("no cat on stand " + from);
                    GameObject dropOn = CatOn(to)?.gameObject ?? Stand(to).gameObject;
                    if (!PointerInput.Drag(cat.gameObject, dropOn))
                    {
                        Output.WriteLine("the cat on stand " + from + " does not respond");
                    }
                    break;
                }
            case "type":
                {
                    GameObject go = Lookup(Word(words, 1), out string problem) ?? throw new CommandError(problem);
                    InputField field = go.GetComponent<InputField>() ?? throw new CommandError(words[1] + " is not an input field");
                    field.text = words.Length > 2 ? words[2] : "";
                    break;
                }
            case "back":
                Engine.PressBack();
                break;
            case "away":
                Engine.Away(Number(words, 1));
                File.WriteAllText(ClockFile, Engine.ClockOffset.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                break;
            case "offline":
                Engine.Reachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                throw new CommandError("unknown command: " + command + " (tap, open, drag, type, wait, back, away, offline, online, show, quit)");
        }
    }

    static string Word(string[] words, int index)
    {
        if (words.Length <= index)
        {
            throw new CommandError(words[0] + ": missing argument");
        }
        return words[index];
    }

    static float Number(string[] words, int index)
    {
        string word = Word(words, index);
        if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) || value < 0)
        {
            throw new CommandError(words[0] + ": not a number of seconds: " + word);
        }
        return value;
    }

    static int StandNumber(string[] words, int index)
    {
        string word = Word(words, index).Split(' ')[0];
        if (!int.TryParse(word, out int stand) || stand < 1 || stand > Stands().Length)
        {
            throw new CommandError(words[0] + ": no stand " + word + " (1.." + Stands().Length + ")");
        }
        return stand;
    }

    // ---- the scene, as the player sees it ----

    static CatObjectGroup Group()
    {
        return UnityEngine.Object.FindObjectOfType(typeof(CatObjectGroup)) as CatObjectGroup;
    }

    static CatStand[] Stands()
    {
        return Group()?.AllCatStands ?? new CatStand[0];
    }

    /// <summary>
    /// Stand n, counted from 1 as the board shows them.
    /// </summary>
    public CatStand Stand(int n)
    {
        return Stands()[n - 1];
    }

    public Cat CatOn(int n)
    {
        Transform sit = Stand(n).CatSit;
        return sit.childCount > 0 ? sit.GetChild(0).GetComponent<Cat>() : null;
    }

    public Box BoxOn(int n)
    {
        Transform sit = Stand(n).BoxSit;
        return sit.childCount > 0 ? sit.GetChild(0).GetComponent<Box>() : null;
    }

    /// <summary>
    /// The object a tap would reach: "NAME", "PARENT/NAME" (PARENT any ancestor) or either with
    /// "#N", the Nth such object on screen; without #N the topmost. Null when there is none that is
    /// active and on screen.
    /// </summary>
    public GameObject Find(string nameOrParentSlashName)
    {
        return Lookup(nameOrParentSlashName, out _);
    }

    static GameObject Lookup(string spec, out string problem)
    {
        string path = spec;
        int index = 0;
        int hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out index))
        {
            path = path.Substring(0, hash);
        }
        string[] parts = path.Split('/');
        var named = Ordered().Where(go => Matches(go, parts)).ToList();
        var visible = named.Where(go => go.activeInHierarchy && OnScreen(go)).ToList();
        problem = named.Count == 0 ? "nothing is called " + path
            : !named.Any(go => go.activeInHierarchy) ? path + " is not showing"
            : visible.Count == 0 ? path + " is off screen"
            : index > visible.Count ? "there are only " + visible.Count + " " + path
            : null;
        if (problem != null)
        {
            return null;
        }
        return index > 0 ? visible[index - 1] : visible[visible.Count - 1];
    }

    static bool Matches(GameObject go, string[] parts)
    {
        if (go.name != parts[parts.Length - 1])
        {
            return false;
        }
        int i = parts.Length - 2;
        for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent)
        {
            if (t.gameObject.name == parts[i])
            {
                i--;
            }
        }
        return i < 0;
    }

    /// <summary>
    /// Every live object in drawing order: parents before children, later siblings over earlier
    /// ones.
    /// </summary>
    static List<GameObject> Ordered()
    {
        var list = new List<GameObject>();
        foreach (GameObject go in Engine.AllObjects)
        {
            if (go.transform.parent == null)
            {
                Walk(go.transform, list);
            }
        }
        return list;
    }

    static void Walk(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), list);
        }
    }

    /// <summary>
    /// Within the 1080x1920 screen. The game hides much of its UI by moving it far away.
    /// </summary>
    static bool OnScreen(GameObject go)
    {
        Vector3 p = go.transform.position;
        Vector2 size = ((RectTransform)go.transform).sizeDelta;
        return Math.Abs(p.x) - size.x / 2 < Screen.width / 2f && Math.Abs(p.y) - size.y / 2 < Screen.height / 2f;
    }

    /// <summary>
    /// Something handles a tap on it: a pointer handler other than a Button, or a Button with
    /// listeners.
    /// </summary>
    static bool IsButton(GameObject go)
    {
        return go.GetComponents<Component>().Any(c => c is Button button ? HasListeners(button)
            : c is IPointerClickHandler || c is IPointerDownHandler);
    }

    static bool HasListeners(Button button)
    {
        FieldInfo listeners = typeof(UnityEngine.Events.UnityEvent).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .FirstOrDefault(f => typeof(ICollection).IsAssignableFrom(f.FieldType));
        return listeners == null || ((ICollection)listeners.GetValue(button.onClick)).Count > 0;
    }

    /// <summary>
    /// A tap would reach a handler that acts: the picture takes raycasts, and some handler is
    /// enabled (a Button also interactable).
    /// </summary>
    static bool Responds(GameObject go)
    {
        Image image = go.GetComponent<Image>();
        if (image != null && !image.raycastTarget)
        {
            return false;
        }
        return go.GetComponents<Component>().Any(c => (c is IPointerClickHandler || c is IPointerDownHandler)
            && ((Behaviour)c).enabled && !(c is Button button && !button.interactable));
    }

    /// <summary>
    /// What the player sees: coins, coins per second, level, the cat levels, the spawn timer, the
    /// board stand by stand, the main screen's buttons, and every popup that is showing with its
    /// texts and buttons. A button that would not react is marked "(off)"; "#N" tells apart
    /// objects of one name, as tap takes them.
    /// </summary>
    public string Show()
    {
        var text = new StringBuilder();
        List<GameObject> ordered = Ordered();
        var info = UnityEngine.Object.FindObjectOfType(typeof(GameInfo)) as GameInfo;
        CatObjectGroup group = Group();
        if (info == null || group == null)
        {
            return "(scene " + SceneManager.GetActiveScene().buildIndex + ", no main screen)\n";
        }

        text.Append("coins " + SystemTools.ToUnitString(info.Money) + " (+" + SystemTools.ToUnitString(info.MoneyEarn) + "/s)");
        text.Append("  level " + info.Level + " (exp " + info.Exp.ToString("0.#", CultureInfo.InvariantCulture) + ")");
        text.Append("  cats lv" + PlayerPrefsManager.MinLevel + "-" + PlayerPrefsManager.MaxLevel);
        SpawnBox spawn = SpawnBox.Instance;
        if (spawn != null)
        {
            bool full = (bool)typeof(SpawnBox).GetField("IsFull", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawn);
            text.Append("  spawn " + (full ? "full" : ((Text)HostScenes.Get(spawn, "TextSpawnTimer")).text + "s") + (spawn.enabled ? "" : " (stopped)"));
        }
        var system = UnityEngine.Object.FindObjectOfType(typeof(GameSystem)) as GameSystem;
        if (system != null && system.DoubleMoneyTime > 0)
        {
            text.Append("  x2 " + SystemTools.TimeString(system.DoubleMoneyTime));
        }
        if (system != null && system.AutoCombineTime > 0)
        {
            text.Append("  auto-combine " + SystemTools.TimeString(system.AutoCombineTime));
        }
        text.Append('\n');

        var stands = new List<string>();
        for (int i = 1; i <= group.AllCatStands.Length; i++)
        {
            if (!group.CatStandList.Contains(Stand(i)))
            {
                stands.Add(i + (i < group.AllCatStands.Length ? "-" + group.AllCatStands.Length : "") + " locked");
                break;
            }
            Cat cat = CatOn(i);
            Box box = BoxOn(i);
            string[] boxTypes = { "normal", "surprise", "gift", "ornament" };
            stands.Add(i + " " + (cat != null ? "cat " + cat.Level : box != null
                ? "box " + (box.Type >= 0 && box.Type < boxTypes.Length ? boxTypes[box.Type] : box.Type.ToString()) + " " + box.SpawnLevel
                : "empty"));
        }
        text.Append("stands: " + string.Join(" | ", stands) + "\n");

        var popups = ordered.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Popup>())
            .Where(p => p != null && (p.IsShow || ((GameObject)HostScenes.Get(p, "MainGroup")).activeSelf)).ToList();
        var main = ordered.Where(go => !popups.Any(p => go.transform.IsChildOf(p.transform)) && !go.transform.IsChildOf(group.transform));
        text.Append("buttons: " + string.Join(" ", Buttons(main, ordered)) + "\n");
        foreach (Popup popup in popups)
        {
            var under = ordered.Where(go => go.transform.IsChildOf(popup.transform)).ToList();
            var texts = under.Where(go => go.activeInHierarchy && OnScreen(go))
                .SelectMany(go => go.GetComponents<Text>()).Where(t => t.enabled && !string.IsNullOrWhiteSpace(t.text))
                .Select(t => "\"" + t.text.Replace("\r", "").Replace("\n", " ").Trim() + "\"");
            // The tutorial hand points at what the player is to tap.
            var hand = typeof(PopupSpecialTutorial).GetField("_lastHighlightTrans", BindingFlags.Instance | BindingFlags.NonPublic);
            string pointing = popup is PopupSpecialTutorial && hand.GetValue(popup) is Transform target && target != null ? " hand on " + target.name : "";
            string shown = string.Join(" ", texts);
            text.Append("[" + popup.gameObject.name + "]" + pointing + (shown.Length > 0 ? " " + shown : "") + " | buttons: " + string.Join(" ", Buttons(under, ordered)) + "\n");
        }
        return text.ToString();
    }

    static IEnumerable<string> Buttons(IEnumerable<GameObject> among, List<GameObject> ordered)
    {
        foreach (GameObject go in among.Where(go => go.activeInHierarchy && OnScreen(go) && IsButton(go)))
        {
            var namesakes = ordered.Where(x => x.name == go.name && x.activeInHierarchy && OnScreen(x)).ToList();
            yield return go.name + (namesakes.Count > 1 ? "#" + (namesakes.IndexOf(go) + 1) : "") + (Responds(go) ? "" : "(off)");
        }
    }
}
