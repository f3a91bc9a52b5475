/*
 * Plays the game's scenes through the host's builders and the engine's frame loop, then checks
 * what the scripts did to the text, sprites, positions, animator flags and active scene. Load
 * resets the static game state that outlives scenes, asks for a scene and runs two frames, so the
 * scene is built and its scripts have had Awake and Start. The helpers press a key for one frame,
 * hold the horizontal axis over whole frames, or put the player at an x on its resting line and
 * run one frame so triggers notice. Game time moves only 0.02 s per Step, so every timing
 * assertion is a count of frames.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the host's scenes, presses keys, runs game time and reads what the scripts did.
public class GameTests
{
    /// <summary>
    /// The builders must be in SceneManager.scenes before any test calls LoadScene.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
    }

    /// <summary>
    /// MetaGM's static fields outlive scenes and tests, so each load sets them again.
    /// </summary>
    static void Load(string scene, int workedDays = 0)
    {
        MetaGM.workedDays = workedDays;
        // The field is private, so it is reset through reflection.
        typeof(MetaGM).GetField("isTalking", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        SceneManager.LoadScene(scene);
        // Two frames: the first ends by building the scene, and the second gives its scripts
        // Awake, Start and one update.
        Engine.Run(0.04f);
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Transform Player => Find("Player").transform;
    /// <summary>
    /// Throws when there is no live _tmp, for example in DIEDED.
    /// </summary>
    static string Text => Find("_tmp").GetComponent<TextMeshProUGUI>().text;
    static string Sprite(string name) => Find(name).GetComponent<SpriteRenderer>().sprite.name;
    static float Alpha(string name) => Find(name).GetComponent<SpriteRenderer>().color.a;
    static bool Flag(string name, string flag) => Find(name).GetComponent<Animator>().GetBool(flag);

    /// <summary>
    /// The key is seen only during this one Step.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
    }

    static void Hold(float axis, float seconds)
    {
        Input.horizontal = axis;
        Engine.Run(seconds);
        Input.horizontal = 0;
    }

    /// <summary>
    /// Sets the player at the resting height -0.64 and steps once, so that the frame's physics
    /// reports any trigger it now overlaps. Velocity is left as it was.
    /// </summary>
    static void MoveTo(float x)
    {
        Player.position = new Vector3(x, -0.64f);
        Engine.Step();
    }

    static void MoveTo(string name) => MoveTo(Find(name).transform.position.x);

    [Fact]
    public void ArrowsWalkAndTurnAndSpaceJumpsOnlyFromTheGround()
    {
        Load("House");
        Hold(1, 1);
        // Fifty frames to the right should carry the player about 1.3 from x 0.
        Assert.Equal(1.3f, Player.position.x, 0.05f);
        Assert.True(Flag("Player", "isWalking"));
        Hold(-1, 0.02f);
        // A single frame of left arrow should turn the player to face left.
        Assert.Equal(-1, Player.localScale.x);

        Press(KeyCode.Space);
        Engine.Run(0.1f);
        Assert.True(Flag("Player", "isJumping"));
        Assert.True(Player.position.y > -0.6f);
        Press(KeyCode.Space);
        // A second Space in mid-air should not give a new jump; the upward velocity should stay
        // under 3.
        Assert.True(Find("Player").GetComponent<Rigidbody2D>().velocity.y < 3);
        Engine.Run(1);
        Assert.False(Flag("Player", "isJumping"));
        // After landing, the player should be back at the resting height of -0.64.
        Assert.Equal(-0.64f, Player.position.y, 0.001f);
    }

    [Fact]
    public void CactusMakesThePlayerRunLeftUntilTouchedAgain()
    {
        Load("Outside");
        // At about 1.3 per second, 4.3 s takes the player near x 5.6. That is past 6 - 0.65, so
        // the player reaches the cactus's trigger.
        Hold(1, 4.3f);
        float x = Player.position.x;
        Engine.Run(1);
        Assert.Equal(x - 1.3f, Player.position.x, 0.05f);
        // Touching the cactus again should stop the run, leaving the player at the cactus's x of
        // 6.
        MoveTo("cactus");
        Engine.Run(0.5f);
        Assert.Equal(6, Player.position.x, 0.05f);
    }

    [Fact]
    public void CameraFollowsThePlayerAndTheSunAndDunesLag()
    {
        Load("Outside");
        Hold(1, 1);
        Engine.Run(0.1f);
        float x = Player.position.x;
        Assert.Equal(x, Find("Main Camera").transform.position.x, 0.001f);
        // The sun should keep 0.97 and the dunes 0.9 of the player's x.
        Assert.Equal(x * 0.97f, Find("sun").transform.position.x, 0.001f);
        Assert.Equal(x * 0.9f, Find("dunes").transform.position.x, 0.001f);
    }

    [Fact]
    public void CurfewTypesFadesAndLoadsOrOnARestDayGoesOutside()
    {
        Load("Outside", 1);
        Engine.Run(8.4f);
        Assert.StartsWith(">> Couvre-feu", Text);
        Engine.Run(1.2f);
        Assert.Equal("", Text);
        // Partway through the fade, the screen should be neither clear nor black.
        Assert.InRange(Alpha("ecran"), 0.3f, 0.8f);
        Engine.Run(1.2f);
        Assert.Equal("House", SceneManager.active);

        // With three worked days the game should instead stay Outside and rebuild it.
        Load("Outside", 3);
        GameObject player = Find("Player");
        Engine.Run(8.4f);
        Assert.StartsWith(">> Citoyen. Début", Text);
        Engine.Run(3);
        Assert.Equal("Outside", SceneManager.active);
        // The old player is gone, which shows the scene was built again.
        Assert.DoesNotContain(player, Engine.objects);
    }

    [Fact]
    public void AnnouncementWaitsItsTurnWithTheSpeakerAnimated()
    {
        Load("House");
        // The work door becomes active after about 3 s.
        Engine.Run(3.1f);
        MoveTo("work door");
        Engine.Run(3);
        Assert.StartsWith(">> Citoyen", Text);
        Assert.True(Flag("speaker", "Speaks"));
        Engine.Run(5.5f);
        Assert.StartsWith(">> Appuyer sur E", Text);
        Engine.Run(4);
        Assert.Equal("", Text);
        Assert.False(Flag("speaker", "Speaks"));
    }

    [Fact]
    public void OneMetaGMAndCanvasLastAndEachScreenFadesIn()
    {
        Load("House");
        GameObject meta = Find("MetaGM"), canvas = Find("Canvas");
        Load("Bar");
        // Both loads build a MetaGM and a Canvas, yet only the first of each should remain.
        Assert.Single(Engine.objects, o => o.GetComponent<MetaGM>() != null);
        Assert.Single(Engine.objects, o => o.GetComponent<_Scripts.Canvas>() != null);
        Assert.Same(meta, Find("MetaGM"));
        Assert.Same(canvas, Find("Canvas"));
        Engine.Run(0.16f);
        // The screen should start black and fade to clear within about half a second.
        Assert.InRange(Alpha("ecran"), 0.2f, 0.8f);
        Engine.Run(0.3f);
        Assert.Equal(0, Alpha("ecran"));
    }

    [Fact]
    public void RoomOpensTheWorkDoorToTheDaysWork()
    {
        // Each day count should send the work door to its own scene.
        foreach (var (days, scene) in new[] { (0, "Mineral"), (1, "Milk"), (2, "Blender") })
        {
            Load("House", days);
            Engine.Run(2.9f);
            // Before 3 s the door is inactive, so Find does not see it.
            Assert.Null(Find("work door"));
            Engine.Run(0.2f);
            Assert.Equal("work door 0", Sprite("work door"));
            Engine.Run(1);
            Assert.Equal("work door 1", Sprite("work door"));
            MoveTo("work door");
            Press(KeyCode.E);
            Engine.Run(1.6f);
            Assert.Equal(scene, SceneManager.active);
        }
    }

    [Fact]
    public void MiningSwingsTheMinerWithABurst()
    {
        Load("Mineral");
        ParticleSystem particles = Find("particles").GetComponent<ParticleSystem>();
        Press(KeyCode.Space);
        // Space should show the swing frame with particles, then a second frame, then the rest
        // frame, about 0.18 s apart.
        Assert.Equal("miner 1", Sprite("miner"));
        Assert.True(particles.isPlaying);
        Engine.Run(0.18f);
        Assert.Equal("miner 2", Sprite("miner"));
        Assert.False(particles.isPlaying);
        Engine.Run(0.18f);
        Assert.Equal("miner 0", Sprite("miner"));
    }

    [Fact]
    public void WorkDaySinksTheSunThenThanksAndGoesToTheBar()
    {
        Load("Milk", 1);
        Assert.Equal(">> Touche Espace pour travailler", Text);
        Engine.Run(8.1f);
        // Over 8 s the sun should fall from y 3 to 2.4 and the shadow should darken to alpha 0.75.
        Assert.Equal(2.4f, Find("sun").transform.position.y, 0.001f);
        Assert.Equal(0.75f, Find("shadow").GetComponent<Image>().color.a, 0.001f);
        Assert.Equal("", Text);
        Engine.Run(4.1f);
        // Finishing the day should raise the worked days from 1 to 2.
        Assert.Equal(2, MetaGM.workedDays);
        Assert.StartsWith(">> Merci", Text);
        Assert.True(Flag("speaker", "Speaks"));
        Engine.Run(4);
        Assert.Equal("Bar", SceneManager.active);
    }

    [Fact]
    public void GrinderMakesTheLastDayAndGrindsThePig()
    {
        Load("Blender", 2);
        // Loading the Blender scene is expected to set the worked days to 10.
        Assert.Equal(10, MetaGM.workedDays);
        Transform pig = Find("craporc").transform;
        Press(KeyCode.Space);
        // Each grind should lower the pig by 0.007, from y 1 to 0.993, and shake its x.
        Assert.Equal(0.993f, pig.position.y, 0.0001f);
        Assert.NotEqual(0, pig.position.x);
        Assert.Equal("craporc 0", Sprite("craporc"));
        Assert.True(Flag("grinder 1", "IsGrinding") && Flag("grinder 2", "IsGrinding"));
        Engine.Run(0.04f);
        // Two frames later the pig should be tinted, with green at 73 / 255.
        Assert.Equal(73 / 255f, pig.GetComponent<SpriteRenderer>().color.g, 0.001f);
        Engine.Run(0.3f);
        Assert.Equal(0, pig.position.x);
        Assert.Equal("craporc 1", Sprite("craporc"));
        Assert.Equal(Color.white, pig.GetComponent<SpriteRenderer>().color);
        Assert.False(Flag("grinder 1", "IsGrinding") || Flag("grinder 2", "IsGrinding"));
    }

    [Fact]
    public void BarSendsTheCurfewThenOutsideAndItsDoorAtOnce()
    {
        Load("Bar");
        Engine.Run(11.3f);
        Assert.StartsWith(">> Couvre", Text);
        Assert.True(Flag("speaker", "Speaks"));
        // Without input, the Bar should end in Outside about 23 s after loading.
        Engine.Run(12);
        Assert.Equal("Outside", SceneManager.active);

        Load("Bar");
        MoveTo("bar exit");
        Press(KeyCode.E);
        // Pressing E at the bar exit should change the scene within that same frame.
        Assert.Equal("Outside", SceneManager.active);
    }

    [Fact]
    public void OutsideFromTheTenthDayShowsTheNewcomerAtTheFarEnd()
    {
        Load("Outside", 10);
        Engine.Run(0.5f);
        Assert.Equal(0, Alpha("ecran"));
        // From day ten the player should start at x 31.9, with a copy of the pnj 0.92 to its left.
        Assert.Equal(31.9f, Player.position.x, 0.001f);
        Assert.Equal(30.98f, Find("pnj(Clone)").transform.position.x, 0.001f);
        Engine.Run(10);
        Assert.Equal("Outside", SceneManager.active);
        Assert.Equal("", Text);
    }

    [Fact]
    public void DoorsOpenAndCloseAndEGoesThrough()
    {
        foreach (var (scene, door, next) in new[] { ("Outside", "house door", "House"), ("Outside", "bar door", "Bar"), ("House", "front door", "Outside") })
        {
            Load(scene);
            MoveTo(door);
            // Standing at a door for 0.7 s should open it to frame 2, and leaving should close it
            // to frame 0.
            Engine.Run(0.7f);
            Assert.Equal(door + " 2", Sprite(door));
            MoveTo(0);
            Engine.Run(0.7f);
            Assert.Equal(door + " 0", Sprite(door));
            MoveTo(door);
            Press(KeyCode.E);
            Engine.Run(1.6f);
            Assert.Equal(next, SceneManager.active);
        }
        Load("Bar");
        MoveTo("radio");
        Press(KeyCode.E);
        // E at the radio should lead Outside at once.
        Assert.Equal("Outside", SceneManager.active);
    }

    [Fact]
    public void TalksShowTheirLineFourSecondsOnce()
    {
        Load("Bar");
        foreach (var (name, line) in new[] { ("Collegue", "Collègue >> La radio est enfin"), ("RadioFDP", "Collègue >> La radio est à"), ("radio", "*bzzt*") })
        {
            // Entering the trigger should show the line, which should stay for 4 s and not come
            // back on a second entry.
            MoveTo(name);
            string shown = Text;
            Assert.StartsWith(line, shown);
            Engine.Run(3.9f);
            Assert.Equal(shown, Text);
            Engine.Run(0.2f);
            Assert.NotEqual(shown, Text);
            // At x 0 the player is more than 0.65 from every Bar trigger, so it leaves the one it
            // was in.
            MoveTo(0);
            MoveTo(name);
            Assert.NotEqual(shown, Text);
        }
    }

    [Fact]
    public void DeathZoneLoadsDIEDED()
    {
        Load("Outside");
        // The death zone should load DIEDED within the very frame it is touched.
        MoveTo("death zone");
        Assert.Equal("DIEDED", SceneManager.active);
    }

    [Fact]
    public void SpitDisappearsAfterThreeTenths()
    {
        Load("Outside");
        Engine.Run(0.26f);
        Assert.NotNull(Find("molard"));
        Engine.Run(0.06f);
        // The spit should be destroyed about 0.3 s after the scene is built.
        Assert.Null(Find("molard"));
    }

    [Fact]
    public void EAwayFromADoorDoesNothing()
    {
        foreach (var (scene, door) in new[] { ("House", "front door"), ("House", "work door"), ("Outside", "house door"), ("Outside", "bar door"), ("Bar", "bar exit"), ("Bar", "radio") })
        {
            Load(scene);
            // Running 3.1 s makes sure the work door is active before the player walks past it.
            Engine.Run(3.1f);
            MoveTo(door);
            MoveTo(0);
            Press(KeyCode.E);
            Engine.Run(1.6f);
            Assert.Equal(scene, SceneManager.active);
        }
    }

    [Fact]
    public void GrinderWorksAtMostOnceEachFifthOfASecond()
    {
        Load("Blender");
        Press(KeyCode.Space);
        Engine.Run(0.08f);
        Press(KeyCode.Space);
        // A second grind 0.08 s after the first should be ignored.
        Assert.Equal(0.993f, Find("craporc").transform.position.y, 0.0001f);
        Engine.Run(0.2f);
        Press(KeyCode.Space);
        // After 0.2 s more, the grind should count again, giving two drops of 0.007 from y 1.
        Assert.Equal(0.986f, Find("craporc").transform.position.y, 0.0001f);
    }

    [Fact]
    public void OnlyThePlayerStartsTalksDeathAndTheDoorHint()
    {
        foreach (var (scene, zone, before, after) in new[] { ("Bar", "Collegue", 0, 1), ("Bar", "RadioFDP", 0, 1), ("Bar", "radio", 0, 1),
            ("Outside", "death zone", 0, 1), ("House", "work door", 3.1f, 8) })
        {
            Load(scene);
            Engine.Run(before);
            // The crate is an untagged body the size of the player, so physics reports its trigger
            // overlaps like the player's. None of them should change the scene or show any text.
            var crate = new GameObject("crate");
            crate.AddComponent<Rigidbody2D>();
            crate.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.6f);
            crate.transform.position = Find(zone).transform.position;
            Engine.Run(after);
            Assert.Equal(scene, SceneManager.active);
            Assert.Equal("", Text);
        }
    }
}
