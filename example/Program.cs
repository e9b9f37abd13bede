// The console host: it does the engine's part and no more. It builds the scene in code, as the Unity scene holds
// it, with blank placeholder art (named sprites, silent clips), then turns typed commands into taps, button clicks
// and frames of game time, and prints what the game logs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// BackGround is the scene root that receives every tap and holds the counter labels; Rate is
    /// kept so the rate and close commands can reach the panel after Build.
    /// </summary>
    static GameObject BackGround;
    static RatePanel Rate;

    public static void Main()
    {
        Build();
        string line;
        // Reads until input ends or the game quits; Application.Quit only sets Engine.quit, so the
        // loop notices it before the next read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent);
        // This is set after SetParent, so x and y are relative to the parent: the hen's Mouth at
        // (0, 40) under Player under BackGround sits at world (540, 1000).
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(GameObject g, Sprite sprite = null, string text = null) where T : Component
    {
        var c = g.AddComponent<T>();
        // Only an Image takes the sprite and only a Text takes the text; for any other component
        // both arguments are ignored.
        if (c is Image image) image.sprite = sprite;
        if (c is Text label) label.text = text;
        return c;
    }

    static Text Label(string name, float x, float y) => Add<Text>(Make(name, BackGround.transform, x, y), text: "0");

    /// <summary>
    /// Each script here gets AddComponent first, which already calls its Awake and OnEnable on the
    /// active object, and its fields afterwards; only Start, called in the first Step, sees them
    /// filled. Engine.Reset first removes every root, so Build can run again.
    /// </summary>
    public static void Build()
    {
        Engine.Reset();
        // BackGround's pivot is its position, so RectTransformUtility turns screen point (540,
        // 960) into local point (0, 0) of it, the point the tests tap.
        BackGround = Make("BackGround", null, 540, 960);
        var player = Add<PlayerControler>(BackGround);
        var hen = Make("Player", BackGround.transform);
        player.PlayerTransform = hen.transform;
        player.PlayerMouthSprite = new[] { new Sprite("hen mouth closed"), new Sprite("hen mouth open") };
        player.PlayerMouthTransform = Add<Image>(Make("Mouth", hen.transform, 0, 40), player.PlayerMouthSprite[0]).transform;
        player.PlayerLeftFeetTransform = Make("LeftFeet", hen.transform, -30, -60).transform;
        player.PlayerRightFeetTransform = Make("RightFeet", hen.transform, 30, -60).transform;

        // The egg and chick built here stay in the scene and are also the objects handed to
        // SpawnEgg as prefabs below.
        var egg = Make("ChickEgg", BackGround.transform, 300, -700);
        var eggSprite = new Sprite("egg");
        Add<Image>(egg, eggSprite);
        var hatch = Add<AudioSource>(egg);
        hatch.clip = new AudioClip("hatch", 1);
        hatch.playOnAwake = false;
        var chickEgg = Add<ChickEgg>(egg);
        chickEgg.BackGround = BackGround.transform;
        chickEgg.PlayerTransform = hen.transform;
        chickEgg.ChickEggSprites = new[] { eggSprite, new Sprite("cracked egg") };

        var chick = Make("SmallChick", BackGround.transform, -300, -700);
        var chickControler = Add<SmallChickControler>(chick);
        chickControler.PlayerLeftFeetTransform = Make("LeftFeet", chick.transform, -10, -30).transform;
        chickControler.PlayerRightFeetTransform = Make("RightFeet", chick.transform, 10, -30).transform;
        chickControler.PlayerMouthSprite = new[] { new Sprite("chick mouth closed"), new Sprite("chick mouth open") };
        chickControler.PlayerMouthTransform = Add<Image>(Make("Mouth", chick.transform, 0, 20), chickControler.PlayerMouthSprite[0]).transform;

        player.EggCountTxt = Label("EggCountTxt", -300, 850);
        player.EggMaxCountTxt = Label("EggMaxCountTxt", -300, 750);
        player.EggTimeText = Label("EggTimeText", 300, 850);
        player.EggTimeMaxText = Label("EggTimeMaxText", 300, 750);

        // RatePanel is a separate root whose panel object starts hidden; the rate and close
        // commands refuse to run while it stays hidden.
        Rate = Add<RatePanel>(Make("RatePanel", null, 540, 960));
        Rate.RataPanelObject = Make("RataPanelObject", Rate.transform);
        Rate.RataPanelObject.SetActive(false);
        var spawn = Add<SpawnEgg>(Make("SpawnEgg", null));
        spawn.EggPrefab = egg;
        spawn.ChickPrefab = chick;
        Add<AudioManager>(Make("AudioManager", null)).OptionalAudioCp = new[] { new AudioClip("lay egg", 1), new AudioClip("open mouth", 1) };
        // init is added last, so its Awake runs when every other object already exists.
        Add<init>(Make("init", null));
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty or blank line has no words and falls to the help text.
        switch (words.Length == 0 ? "" : words[0])
        {
            case "tap":
                var click = new PointerEventData { position = new Vector2(Number(words[1]), Number(words[2])) };
                // The click runs inside one frame, after FixedUpdate and before Update, so scripts
                // see its effects in that frame's Update.
                Engine.Step(() => BackGround.GetComponent<IPointerClickHandler>().OnPointerClick(click));
                break;
            case "wait":
                // Runs round(S / 0.02) frames: wait 1 is 50 frames, wait 0.2 is 10.
                Engine.Run(Number(words[1]));
                break;
            case "rate":
            case "close":
                if (!Rate.RataPanelObject.activeSelf)
                {
                    Console.WriteLine("the rate panel is hidden");
                    break;
                }
                Engine.Step(words[0] == "rate" ? Rate.RateGame : Rate.HideRatePanel);
                break;
            case "sound":
                // Any word other than on turns the sound off.
                AudioManager.Switch = words[1] == "on";
                break;
            case "esc":
                // The key stays down for exactly one frame, since Step clears held keys at its
                // end.
                Engine.KeyDown(KeyCode.Escape);
                Engine.Step();
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("commands: tap X Y, wait S, rate, close, sound on, sound off, esc, show");
                break;
        }
    }

    // The screen as text: each active object, indented under its parent.
    public static string Show()
    {
        var screen = new StringBuilder(FormattableString.Invariant($"listener volume {AudioListener.volume}\n"));
        foreach (var root in Engine.Roots)
        {
            Draw(root.transform, "", screen);
        }
        return screen.ToString();
    }

    static void Draw(Transform t, string indent, StringBuilder screen)
    {
        if (!t.gameObject.activeSelf) return;
        screen.Append($"{indent}{t.name} at {t.localPosition} rot {t.localEulerAngles}");
        var image = t.GetComponent<Image>();
        if (image != null) screen.Append(image.enabled ? $" image '{image.sprite?.name}'" : " image hidden");
        var text = t.GetComponent<Text>();
        if (text != null) screen.Append($" text '{text.text}'");
        foreach (var source in t.gameObject.GetComponents<AudioSource>())
        {
            // A source counts only until its clip's length has passed since Play, so overlapping
            // plays list one entry per source.
            if (source.isPlaying) screen.Append(FormattableString.Invariant($" plays '{source.clip.name}' at volume {source.volume}"));
        }
        screen.AppendLine();
        foreach (Transform child in t)
        {
            Draw(child, indent + "  ", screen);
        }
    }
}
