// The start: a console host that does the engine's and the scenes' part for the game's scripts. It lays
// out each scene as its scene file would hold it, then plays it from commands typed one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// One frame of the host's clock: sixty frames a second, so "wait 1" runs 60 steps.
    /// </summary>
    const float Frame = 1 / 60f;

    static void Main(string[] args)
    {
        // Set before any input, so every LoadLevel that a Step carries out lays its scene out
        // through LayOut.
        Engine.layOut = LayOut;
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        // Each line runs alone: an error is printed and reading goes on. A script method called by
        // reflection fails wrapped in another exception, so the inner exception holds the useful
        // message.
        for (string line; (line = input.ReadLine()) != null;)
            try { Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Engine.Step clears the input at its end, so the tap is seen for exactly this one frame.
    /// </summary>
    static void Tap(Vector3 point)
    {
        Engine.Tap(point);
        Engine.Step(Frame);
    }

    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // Objects are looked up only for two-word commands, and in the engine's whole list, so an
        // inactive object is found too; with duplicate names the first one made wins.
        GameObject named = w.Length == 2 ? Engine.objects.Find(o => o.name == w[1]) : null;
        switch (w[0])
        {
            // LoadLevel only records the name; the following step lays the scene out and calls
            // Awake and OnEnable, while Start waits for the step after.
            case "load" when w.Length == 2:
                Application.LoadLevel(w[1]);
                Engine.Step(Frame);
                break;
            case "wait" when w.Length == 2:
                // Seconds are rounded to whole frames: 0.5 gives 30 steps, 0.005 gives round(0.3)
                // = 0 steps.
                for (int i = (int)Math.Round(Number(w[1]) / Frame); i > 0; i--) Engine.Step(Frame);
                break;
            case "tap" when w.Length == 3:
                Tap(new Vector3(Number(w[1]), Number(w[2]), 0));
                break;
            // Any other tap aims at the centre of the object's screen rect: OkButton at (0.45,
            // 0.4), scale 0, inset 64 on 1280x800 gives (576, 320, 64, 64), so the tap lands at
            // (608, 352).
            case "tap" when named?.guiTexture != null:
                Rect r = named.guiTexture.GetScreenRect();
                Tap(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0));
                break;
            case "touch" when named != null:
                // Delivers the trigger message that the engine would send on contact, with the
                // active Player's collider; with no active Player the null reference is caught by
                // Main.
                named.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Player").GetComponent<Collider>());
                break;
            case "pref" when w.Length == 3:
                PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                break;
            case "screen" when w.Length == 3:
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                break;
            case "show" when w.Length == 1:
                Console.WriteLine(FormattableString.Invariant($"scene {Application.loadedLevelName} timeScale {Time.timeScale}"));
                foreach (var pref in PlayerPrefs.saved) Console.WriteLine($"  {pref.Key} = {pref.Value}");
                break;
            case "show" when named != null:
                Transform t = named.transform;
                string shown = $"{named.name} {(named.activeInHierarchy ? "active" : "inactive")} position {t.position} scale {t.localScale} rotation {t.rotation}";
                if (named.guiTexture) shown += FormattableString.Invariant($" texture {named.guiTexture.texture?.name} alpha {named.guiTexture.color.a:0.##} rect {named.guiTexture.GetScreenRect()}");
                if (named.guiText) shown += $" text \"{named.guiText.text}\" size {named.guiText.fontSize}";
                Console.WriteLine(shown);
                break;
            default:
                // Also reached when a command has the wrong number of words or names no object, or
                // a tap target has no GUITexture.
                Console.WriteLine("no such command or object: " + line);
                break;
        }
    }

    /// <summary>
    /// Run inside Engine.Step while loading is set, so AddComponent here wakes no script; every
    /// active one is woken once the whole scene exists.
    /// </summary>
    public static void LayOut(string scene)
    {
        GameObject camera = Make("Main Camera", 0, 1, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Every scene gets a camera tagged MainCamera; the menu then returns early, without the
        // GameHandler and gameConfigs objects, and a name that is not Level followed by a number
        // gets only the camera.
        switch (scene)
        {
            case "LevelComplete":
                LevelComplete complete = Fill(camera.AddComponent<LevelComplete>());
                // The buttons on this board are moved from where Fill put them: OK below the
                // screen, the close button above it.
                complete.OkBtn.transform.position = new Vector3(0.455f, -0.5f, 10);
                complete.CloseBtn.transform.position = new Vector3(0.77f, 1.2f, 10);
                break;
            case "LevelFail":
                Fill(camera.AddComponent<LevelFail>());
                break;
            case "GameWin":
                Fill(camera.AddComponent<GameWin>());
                break;
            case "MenuPage":
                Menu();
                return;
            default:
                if (!scene.StartsWith("Level") || !int.TryParse(scene.Substring(5), out _)) return;
                Level();
                break;
        }
        Make("GameHandler").AddComponent<GameHandler>();
        Make("gameConfigs").AddComponent<gameConfigs>();
    }

    static void Level()
    {
        // Fill makes the GameManager's editor references; the fields set after it are arrays and
        // values that Fill does not fill.
        GameManager manager = Fill(Make("GameManager").AddComponent<GameManager>());
        manager.LevelTarget = 2;
        manager.UIGUIText = Enumerable.Range(0, 8).Select(i => Text("UIGUIText" + i, 0.1f, 0.9f - i * 0.05f)).ToArray();
        manager.tuTexture = Enumerable.Range(0, 5).Select(i => new Texture2D { name = "Tutorial" + i }).ToArray();
        manager.tutorialText.transform.position = new Vector3(0.5f, 0.5f, 25);

        TaskHandler tasks = Make("TaskHandler").AddComponent<TaskHandler>();
        tasks.mFrist = 2;
        tasks.mSecond = 1;
        tasks.mThird = 0;
        tasks.mFourth = 1;

        TaskInGamePage panel = Make("TaskInGamePage", 0.3f, 0.99f).AddComponent<TaskInGamePage>();
        panel.g_Btn_Arrow = Gui("TaskArrow", 0.9f, 0.85f, 64).gameObject;
        Set(panel, "g_Arrow", new[] { new Texture2D { name = "ArrowDown" }, new Texture2D { name = "ArrowUp" } });

        TaskPage page = Make("TaskPage").AddComponent<TaskPage>();
        GameObject ok = Gui("OkButton", 0.45f, 0.4f, 64).gameObject;
        ok.AddComponent<Animation>().enabled = false;
        Set(page, "g_Btn_ok", ok);
        GameObject pressOk = Make("PressOk");
        // Starts inactive, so GameObject.Find and FindWithTag skip it until it is switched on.
        pressOk.SetActive(false);
        Set(page, "g_pressOk", pressOk);

        GameObject shark = Make("Shark");
        shark.tag = "Player";
        shark.AddComponent<Collider>();
        shark.AddComponent<Controller>();
        foreach (var (name, tag) in new[] { ("Guy", "EnemyMale"), ("Girl", "EnemyFeMale") })
        {
            GameObject swimmer = Make(name, name.Length, 0, 5);
            swimmer.tag = tag;
            swimmer.AddComponent<Enemy>();
            swimmer.AddComponent<Collider>();
        }
        Make("BloodParticle").AddComponent<ParticleSystem>();
        Text("ScorePop", 0.5f, 0.6f);

        FishGroupMovement school = Make("FishGroup", -5, 0, 10).AddComponent<FishGroupMovement>();
        school._iniPosi = Make("FishStart", -5, 0, 10).transform;
        school._endPosi = Make("FishEnd", 5, 0, 10).transform;
        school._speed = 5;
        school._playShark = shark;
        for (int i = 0; i < 3; i++)
        {
            GameObject fish = Make("Fish" + i);
            fish.transform.parent = school.transform;
            fish.transform.localPosition = new Vector3(0, i, 0);
            fish.AddComponent<SkinnedMeshRenderer>();
        }

        Make("Background").AddComponent<AutoScale>();
    }

    static void Menu()
    {
        SharkAnimMenu shark = Make("MenuShark", -8, 0, 20).AddComponent<SharkAnimMenu>();
        shark._iniPosi = Make("SharkStart", -8, 0, 20).transform;
        shark._endPosi = Make("SharkEnd", 8, 0, 20).transform;
        shark._speed = 4;
        foreach (string name in new[] { "Bubble", "BubbleLoop" })
        {
            GuiTextureAnimation splash = Gui(name, 0.2f, 0.2f, 64).gameObject.AddComponent<GuiTextureAnimation>();
            splash._target = splash.gameObject;
            splash.bubbleBlast = Enumerable.Range(0, 4).Select(i => new Texture2D { name = name + i }).ToArray();
            splash.isLoopAnimation = name == "BubbleLoop";
        }
    }

    // Each object that a script names by an editor field gets one of that name, where the entry animations
    // take it from: boards and titles transparent in the middle, buttons above the screen, texts right of it.
    static T Fill<T>(T script) where T : MonoBehaviour
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // Only fields the editor would show are filled: public ones, and private ones marked
            // SerializeField; a field of any other type is left as it is.
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            // Board fields and Title go in the middle of the screen, every other texture at y 1.5,
            // above it.
            if (f.FieldType == typeof(GUITexture)) f.SetValue(script, Gui(f.Name, 0.5f, f.Name.EndsWith("Board") || f.Name == "Title" ? 0.5f : 1.5f));
            if (f.FieldType == typeof(GUIText)) f.SetValue(script, Text(f.Name, 1.5f, 0.5f));
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, Make(f.Name));
            if (f.FieldType == typeof(Transform)) f.SetValue(script, Make(f.Name).transform);
        }
        return script;
    }

    /// <summary>
    /// Only non-public instance fields are found; a public or misspelt name gives a null FieldInfo
    /// and so a NullReferenceException.
    /// </summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static GUITexture Gui(string name, float x, float y, float size = 0)
    {
        GameObject o = Make(name, x, y, 10);
        // Scale 0 leaves the screen rect as just the pixel inset: a size-by-size square whose
        // corner is at the position times the screen size; with size 0 it is empty.
        o.transform.localScale = new Vector3(0, 0, 1);
        GUITexture gui = o.AddComponent<GUITexture>();
        gui.texture = new Texture2D { name = name };
        // Grey at alpha 0, so each texture is transparent until a fade raises it.
        gui.color = new Color(0.5f, 0.5f, 0.5f, 0);
        gui.pixelInset = new Rect(0, 0, size, size);
        return gui;
    }

    static GUIText Text(string name, float x, float y) => Make(name, x, y, 10).AddComponent<GUIText>();
}
