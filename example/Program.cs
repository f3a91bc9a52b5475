// The host: it does Unity's part for the game. It builds each scene's objects as Unity loads a scene, starts the
// game in House and runs frames from the commands typed on standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using _Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code and fills their serialized fields by name, so that the
/// game's scripts find them as if Unity had loaded the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The current scene's on-screen text. Add sets it anew on each load, before the scene's own
    /// builder hands it to scripts as their "_tmp" field.
    /// </summary>
    static TextMeshProUGUI tmp;

    /// <summary>
    /// Must run before any LoadScene, because Engine.Step calls the builder stored under the loaded
    /// name. Milk has no builder of its own and uses Work, which Mineral and Blender also build on.
    /// </summary>
    public static void Register()
    {
        Add("House", House);
        Add("Mineral", Mineral);
        Add("Milk", Work);
        Add("Blender", Blender);
        Add("Bar", Bar);
        Add("Outside", Outside);
        Add("DIEDED", null);
    }

    // Every scene but DIEDED (game over, empty) has the lasting managers, the on-screen text, the fade screen and
    // the speaker.
    static void Add(string name, Action build)
    {
        // Runs from Engine.Step at the end of the frame that asked for the scene. By then the old
        // scene's objects have left Engine.objects, except those kept by DontDestroyOnLoad.
        SceneManager.scenes[name] = () =>
        {
            Console.WriteLine("-- scene " + name);
            if (build == null)
            {
                return;
            }
            // MetaGM and Canvas are made on every load. The tests expect the first ones made to be
            // the only ones left after a second load.
            Attach<MetaGM>(Make("MetaGM"));
            Attach<_Scripts.Canvas>(Make("Canvas"));
            tmp = Attach<TextMeshProUGUI>(Make("_tmp"));
            // The fade screen starts fully black, with alpha 1.
            Attach<SpriteRenderer>(Make("ecran")).color = new Color(0, 0, 0, 1);
            Attach<Animator>(Make("speaker"));
            build();
        };
    }

    static void House()
    {
        Player();
        GameObject door = Trigger("work door", 2);
        Attach<SpriteRenderer>(door);
        Attach<_RoomCollision>(door);
        // While inactive, the door is skipped by Engine's messages and physics and by
        // GameObject.Find. The tests see it appear after about 3 s.
        door.SetActive(false);
        // Field names and values go to Attach in pairs. The room manager gets the door and its two
        // frames, "work door 0" and "work door 1".
        Attach<GameManager_Room>(Make("GameManager_Room"), "_tmp", tmp, "_door", door, "_doorStates", Sprites("work door", 2));
        Attach<GoOutsideScript>(Door("front door", -2), "portes", Sprites("front door", 3));
    }

    static void Mineral()
    {
        // Mineral, Blender and Milk share the sun, the shadow and the work day's manager, and each
        // adds its own tool on top.
        Work();
        Attach<CristalManager>(Make("CristalManager"), "player", Art("miner", 0, 0), "playerSprites", Sprites("miner", 3),
            "_ps", Attach<ParticleSystem>(Make("particles")));
    }

    static void Work()
    {
        GameObject shadow = Make("shadow");
        // The shadow's Image starts fully transparent.
        Attach<Image>(shadow).color = new Color(0, 0, 0, 0);
        Attach<GameManager_Milk>(Make("GameManager_Milk"), "_sun", Art("sun", 0, 3).gameObject, "_shadow", shadow);
    }

    static void Blender()
    {
        Work();
        Attach<Hachoir>(Make("Hachoir"), "_anim", new[] { Attach<Animator>(Make("grinder 1")), Attach<Animator>(Make("grinder 2")) },
            "_craporc", Art("craporc", 0, 1).gameObject, "_craporcSprites", Sprites("craporc", 2));
    }

    static void Bar()
    {
        Player();
        // Bar's triggers stand at x 2, -1.5, -3 and -5. They are at least 1.5 apart, and a
        // 0.3-wide player overlaps a 1-wide trigger only within 0.65, so the player touches at
        // most one at a time.
        Attach<BarManager>(Trigger("bar exit", 2));
        Attach<Collegue>(Trigger("Collegue", -1.5f), "_tmp", tmp);
        Attach<RadioFDP>(Trigger("RadioFDP", -3), "_tmp", tmp);
        GameObject radio = Trigger("radio", -5);
        Attach<radiophok>(radio, "_tmp", tmp);
        // One trigger reaches both scripts because the radio object carries both radiophok and
        // RadioManager.
        Attach<RadioManager>(radio);
    }

    static void Outside()
    {
        PlayerControl player = Player();
        GameObject pnj = Art("pnj", 0, -0.64f).gameObject;
        // The pnj is set aside inactive. The tests find a live copy of it named "pnj(Clone)".
        pnj.SetActive(false);
        Attach<OutSideManager>(Make("OutSideManager"), "pnj", pnj, "player", player);
        Attach<CameraFollow>(Make("Main Camera"), "_player", player.gameObject, "_sun", Art("sun", 0, 3).gameObject,
            "_dunes", Art("dunes", 0, -1).gameObject);
        Attach<PorteMaisonScript>(Door("house door", -2), "portes", Sprites("house door", 3));
        Attach<BarDoorScript>(Door("bar door", 2), "portes", Sprites("bar door", 3));
        Attach<CactusRuntime>(Trigger("cactus", 6), "player", player);
        Attach<DIEDED>(Trigger("death zone", -8));
        Attach<molard>(Art("molard", 1, 0).gameObject);
    }

    // The player stands on a solid ground that reaches the far end of Outside.
    static PlayerControl Player()
    {
        // The ground's top is at -1.44 + 1 / 2 = -0.94. The 0.6-tall player therefore rests with
        // its centre at -0.94 + 0.3 = -0.64, the height that Art, Trigger and the tests use.
        Attach<BoxCollider2D>(Make("ground", 0, -1.44f)).size = new Vector2(100, 1);
        GameObject player = Art("Player", 0, -0.64f).gameObject;
        player.tag = "Player";
        // Engine's physics sizes the falling body with the object's first BoxCollider2D.
        Attach<BoxCollider2D>(player).size = new Vector2(0.3f, 0.6f);
        Attach<GroundDetector>(player);
        // The arguments are evaluated first, so the Animator and the Rigidbody2D are on the object
        // before PlayerControl is added.
        return Attach<PlayerControl>(player, "_anim", Attach<Animator>(player), "_rb", Attach<Rigidbody2D>(player));
    }

    static GameObject Make(string name, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y);
        return o;
    }

    static SpriteRenderer Art(string name, float x, float y)
    {
        SpriteRenderer r = Attach<SpriteRenderer>(Make(name, x, y));
        // The sprite is named after its object so that Show and the tests can tell which frame is
        // showing.
        r.sprite = new Sprite { name = name };
        return r;
    }

    static Sprite[] Sprites(string name, int count)
    {
        // For example, Sprites("miner", 3) gives sprites named "miner 0", "miner 1" and "miner 2".
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();
    }

    static GameObject Trigger(string name, float x)
    {
        // At y -0.64, the resting player's centre, a trigger overlaps the player when their x
        // positions are within (1 + 0.3) / 2 = 0.65 of each other.
        GameObject o = Make(name, x, -0.64f);
        Attach<BoxCollider2D>(o).isTrigger = true;
        return o;
    }

    static GameObject Door(string name, float x)
    {
        GameObject o = Trigger(name, x);
        // The door starts on a sprite named like the first of its Sprites frames, though it is a
        // separate Sprite object.
        Attach<SpriteRenderer>(o).sprite = new Sprite { name = name + " 0" };
        return o;
    }

    // Adds a component and fills its serialized fields, named and valued in pairs, as Unity's scene loading does.
    static T Attach<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T c = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // If T has no field with the given name, GetField returns null and SetValue throws. An
            // odd count of arguments throws on fields[i + 1].
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, fields[i + 1]);
        }
        return c;
    }
}

public static class Program
{
    /// <summary>
    /// LoadScene only names the next scene. This first Step ends by building House, and the next
    /// Step gives its scripts Awake and Start.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("House");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The second word is the number of seconds, read with a dot as the decimal point.
            // Without it the value is 0, and a word that is not a number throws.
            float seconds = words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0;
            switch (words.FirstOrDefault())
            {
                case "right":
                case "left":
                    // The arrow is held through every frame of Run and then released. For example,
                    // "right 1" runs round(1 / 0.02) = 50 frames.
                    Input.horizontal = words[0] == "right" ? 1 : -1;
                    Engine.Run(seconds);
                    Input.horizontal = 0;
                    break;
                case "wait":
                    Engine.Run(seconds);
                    break;
                case "space":
                    // The key is seen only during this one Step, which clears the keys at its end.
                    Input.Press(KeyCode.Space);
                    Engine.Step();
                    break;
                case "e":
                    Input.Press(KeyCode.E);
                    Engine.Step();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: right S, left S, wait S, space, e, show");
                    // Skips the status line for an unknown or empty command.
                    continue;
            }
            // This is null when the scene has no live _tmp, as in DIEDED.
            string text = GameObject.Find("_tmp")?.GetComponent<TextMeshProUGUI>().text;
            // Time is the frame count times 0.02 s, so 50 frames print as 1.00 s.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} s [{1}] {2}", Time.time, SceneManager.active, text));
        }
    }

    /// <summary>
    /// Lists every object in Engine.objects, in the order made, with inactive ones marked. Each
    /// line gives position, sprite name, the alpha of the SpriteRenderer or else of the Image,
    /// playing particles and the Animator parameters that are true.
    /// </summary>
    static void Show()
    {
        foreach (GameObject o in Engine.objects)
        {
            var (p, r, a) = (o.transform.position, o.GetComponent<SpriteRenderer>(), o.GetComponent<Animator>());
            // With neither a renderer nor an image, alpha is null and its format item writes
            // nothing.
            float? alpha = r?.color.a ?? o.GetComponent<Image>()?.color.a;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}{1} ({2:0.00}, {3:0.00}) {4}{5:alpha 0.00}{6} {7}", o.name,
                o.activeSelf ? "" : " (inactive)", p.x, p.y, r?.sprite == null ? "" : "sprite " + r.sprite.name + " ", alpha,
                o.GetComponent<ParticleSystem>()?.isPlaying == true ? " particles" : "",
                a == null ? "" : string.Join(" ", a.parameters.Where(b => b.Value).Select(b => b.Key))));
        }
    }
}
