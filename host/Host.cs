// The start: builds the game's four scenes on the engine stand-in of stubs/, with blank placeholder
// art, then reads the user's mouse and the passing of time from standard input and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host {

    /// <summary>
    /// Named so that look and the tests can tell which of the two icons the sound button shows; the
    /// art itself stays blank.
    /// </summary>
    static readonly Sprite son = new Sprite { name = "son" };
    static readonly Sprite soff = new Sprite { name = "soff" };

    /// <summary>
    /// Runs until the game calls Application.Quit or standard input ends, and each line becomes one
    /// command.
    /// </summary>
    public static void Main() {
        Start();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Clears the world, registers the scenes in build order and loads scene 0.
    /// </summary>
    public static void Start() {
        // Destroy also removes objects kept across loads, and their children, so a second Start in
        // the same process begins from an empty world; the copy is needed because Destroy takes
        // objects out of GameObject.all.
        foreach (var go in GameObject.all.ToArray()) UnityEngine.Object.Destroy(go);
        // Clears a quit left by an earlier run, which would otherwise end Main's loop and every
        // Wait at once.
        Application.quit = false;
        // The list index is the build index, so LoadLevel(0) means Loading, and a load by name
        // finds the same order.
        Application.scenes = new() { ("Loading", Loading), ("MainMenu", MainMenu), ("Levels", Levels), ("Game", Game) };
        Application.LoadLevel(0);
        // Builds scene 0 now rather than at the end of a frame, so the loading scene exists before
        // the first input line.
        Application.Load();
    }

    /// <summary>
    /// One line of input: click NAME, flick DX DY, wait SECONDS or look.
    /// </summary>
    public static void Run(string line) {
        // Empty entries are dropped, so repeated spaces between words do no harm.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or unparsable word reads as NaN, which fails every numeric check below; the
        // invariant culture keeps "0.5" valid whatever the machine's locale.
        float Number(int i) => w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN;
        // Only a two-word click names its own target; flick and the other commands act on the
        // object called Player, and Find returns null for anything not in the scene.
        var target = GameObject.Find(w.FirstOrDefault() == "click" && w.Length == 2 ? w[1] : "Player");
        // With no target the position is the origin, and every case that uses it also requires a
        // target.
        var at = target?.transform.position ?? default;
        switch (w.FirstOrDefault()) {
        case "click" when w.Length == 2 && target != null:
            Press(target);
            target.Send("OnMouseUp");
            Application.Frame();
            break;
        // Adding the two numbers folds both checks into one, since a NaN on either side makes the
        // sum NaN.
        case "flick" when target != null && w.Length == 3 && !float.IsNaN(Number(1) + Number(2)):
            // The pointer reaches the player a frame before it presses, and stays a frame after, for
            // the physics step that takes the press.
            Input.mousePosition = at * Camera.pixelsPerUnit;
            Application.Frame();
            Press(target);
            Application.Frame();
            // The release point is the player's position plus the offset in world units, scaled to
            // pixels: a flick of 1 0 from the origin leaves the pointer at (100, 0).
            Input.mousePosition = (at + new Vector3(Number(1), Number(2), 0)) * Camera.pixelsPerUnit;
            Wait(0.3f);
            break;
        // NaN also fails this comparison, so a wait with a bad number falls through to the error
        // line.
        case "wait" when w.Length == 2 && Number(1) >= 0:
            Wait(Number(1));
            break;
        case "look" when w.Length == 1:
            Look();
            break;
        default:
            Console.WriteLine("no such command or object: " + line);
            break;
        }
    }

    /// <summary>
    /// The button is down only for the one frame after OnMouseDown, which is what
    /// GetMouseButtonDown reports.
    /// </summary>
    static void Press(GameObject target) {
        Input.mousePosition = target.transform.position * Camera.pixelsPerUnit;
        Input.buttonDown = true;
        target.Send("OnMouseDown");
        Application.Frame();
        Input.buttonDown = false;
    }

    static void Wait(float seconds) {
        // Runs about seconds / deltaTime frames, so wait 1 at the 0.02 step is 50 frames; it stops
        // early once the game quits.
        for (int i = 0; i < seconds / Time.deltaTime && !Application.quit; i++) Application.Frame();
    }

    static void Look() {
        // Prefabs are not in GameObject.all, so a panel appears here only after it has been copied
        // into the scene.
        foreach (var go in GameObject.all) {
            var p = go.transform.position;
            var line = FormattableString.Invariant($"{go.name} at {p.x:0.##},{p.y:0.##}");
            if (go.GetComponent<SpriteRenderer>()?.sprite is { } sprite) line += " sprite " + sprite.name;
            if (go.GetComponent<UnityEngine.UI.Text>() is { } text) line += " text '" + text.text + "'";
            if (go.GetComponent<Renderer>() is { } r) line += FormattableString.Invariant($" alpha {r.material.color.a:0.##}") + (r.enabled ? "" : " hidden");
            if (go.GetComponent<AudioSource>() is { } audio) line += " volume " + audio.volume;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The position is set in world coordinates even when a parent is given; the parent only
    /// decides whether the object is destroyed with it and whether it is a prefab.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0) {
        var go = new GameObject(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The SpriteRenderer gets no sprite, which makes the blank art, but it still gives the object
    /// an alpha and a hidden state for look to print.
    /// </summary>
    static GameObject Art(string name, GameObject parent, float x, float y) {
        var go = Obj(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static jalsanixButton Button(string name, GameObject parent, float x, float y) => Art(name, parent, x, y).AddComponent<jalsanixButton>();

    /// <summary>
    /// One root object per sound, found by name; AudioSource.Play prints "sound" and that name,
    /// which the tests look for.
    /// </summary>
    static void Sounds(params string[] names) {
        foreach (var name in names) Obj(name).AddComponent<AudioSource>();
    }

    static void Loading() {
        // The game state, the music source and the music script all share the one Music object.
        var music = Obj("Music");
        var game = music.AddComponent<JALSANIX>();
        music.AddComponent<AudioSource>();
        music.AddComponent<jalsanixMainMusic>();
        // Both panels are prefabs held by the game; when Instantiate copies one, it remaps the
        // copy's button fields to the copy's own buttons.
        game.goPause = Panel("MenuPause", true);
        game.goComplete = Panel("Complete", false);
        // Ten pieces in a row at y -2, one unit apart: LoadBar0 at x -4.5 through LoadBar9 at x
        // 4.5.
        var bar = Enumerable.Range(0, 10).Select(i => Art("LoadBar" + i, null, i - 4.5f, -2)).ToArray();
        Obj("Loading").AddComponent<jalsanixLoading>().LoadBar = bar;
        Obj("DestroyOnStart").AddComponent<jalsanixDestroyOnStart>();
    }

    /// <summary>
    /// A prefab: the pause menu with bBack, or the complete panel with stars and ProgressText.
    /// </summary>
    static GameObject Panel(string name, bool back) {
        // A prefab root, so every child made with it as parent is a prefab too and stays out of
        // the scene.
        var panel = new GameObject(name, null, true);
        var menu = panel.AddComponent<jalsanixMenuPause>();
        if (back) menu.bBack = Button("bBack", panel, 0, 1);
        menu.bRestart = Button("bRestart", panel, 0, 0);
        menu.bMenu = Button("bMenu", panel, 0, -1);
        // The complete panel puts ProgressText at y 1, where the pause menu has bBack, and the
        // three stars above it at x -1, 0 and 1.
        if (!back) {
            for (int i = 1; i <= 3; i++) Art("star" + i, panel, i - 2, 2);
            Obj("ProgressText", panel, 0, 1).AddComponent<UnityEngine.UI.Text>();
        }
        return panel;
    }

    static void MainMenu() {
        var bStart = Button("bStart", null, 0, 1);
        var bSounds = Button("bSounds", null, 0, 0);
        var bExit = Button("bExit", null, 0, -1);
        Sounds("SoundClick");
        var menu = Obj("Menu");
        var main = menu.AddComponent<jalsanixMain>();
        (main.bStart, main.bSounds, main.bExit, main.son, main.soff) = (bStart, bSounds, bExit, son, soff);
        menu.AddComponent<AdsUnity>();
    }

    static void Levels() {
        var back = Button("bBack", null, -4, 3);
        var buttons = Enumerable.Range(1, 16).Select(n => {
            // Four columns at x -3, -1, 1 and 3, and rows at y 2, 0.5, -1 and -2.5; with integer
            // division, n = 6 gives (5 % 4) * 2 - 3 = -1 and 2 - 5 / 4 * 1.5 = 0.5.
            float x = (n - 1) % 4 * 2 - 3, y = 2 - (n - 1) / 4 * 1.5f;
            var button = Button("bLevel" + n, null, x, y);
            var stars = button.gameObject.AddComponent<jalsanixStarsLevels>();
            stars.level = n;
            (stars.star1, stars.star2, stars.star3) = (Art("star1", button.gameObject, x - 0.5f, y - 0.5f),
                Art("star2", button.gameObject, x, y - 0.5f), Art("star3", button.gameObject, x + 0.5f, y - 0.5f));
            return button;
        }).ToArray();
        Sounds("SoundClick");
        var screen = Obj("LevelSelect");
        var levels = screen.AddComponent<jalsanixLevels>();
        (levels.bBack, levels.bLevels) = (back, buttons);
        screen.AddComponent<AdsUnity>();
    }

    /// <summary>
    /// Each level: four bonuses straight below the player's start, so that a flick of 0 0 collects
    /// them all and falls below y = -5, and blocks to the sides to come to rest on.
    /// </summary>
    static void Game() {
        var pause = Button("bPause", null, 4, 3);
        // The name is what lets Camera.main find it.
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<jalsanixGame>().bPause = pause;
        // The body has gravity scale 1 and starts at the origin, straight above the bonuses.
        var player = Art("Player", null, 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Player>().allLevels = Enumerable.Range(1, 16).Select(n => {
            var level = Obj("Level" + n);
            level.AddComponent<DestroyFLevel>().LevelNumber = n;
            for (int i = 1; i <= 4; i++) {
                // The bonuses, at y -1 to -4, have no collider, so the body's step never stops on
                // them.
                var bonus = Art("Bonus", level, 0, -i);
                bonus.tag = "TagScore";
                bonus.AddComponent<scoreanim>();
            }
            foreach (var (name, x) in new[] { ("matice", 3f), ("matjump", -3f), ("block", 6f) }) {
                var block = Art(name, level, x, -3);
                // A width of 2 gives each box x ± 1 and y from -3.5 to -2.5: matice spans x 2 to
                // 4, matjump -4 to -2, and block 5 to 7.
                block.transform.localScale = new Vector3(2, 1, 1);
                block.AddComponent<BoxCollider2D>();
            }
            return level;
        }).ToArray();
        Sounds("SoundClick", "SoundIce", "SoundJump", "SoundBlock", "SoundBonus");
        Art("Hint", null, 0, 2).AddComponent<Destroy2sec>();
        Obj("Ads").AddComponent<AdsUnity>();
    }
}
