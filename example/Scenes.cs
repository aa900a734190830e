// Stands in for the scenes and prefabs that the Unity editor would hold: builds them in code, as
// they would be saved, and registers them with the engine stand-in.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // The example fair: each booth's name, place on the ground and kind; then the paths between
    // booths, each walkable both ways.
    static readonly (string name, float x, float z, Booth.BoothType type)[] booths =
    {
        ("Entrance", 0, 0, Booth.BoothType.safe),
        ("Carousel", 20, 0, Booth.BoothType.trade),
        ("FoodCourt", 0, 20, Booth.BoothType.source),
        ("FerrisWheel", 20, 20, Booth.BoothType.trade),
        ("Arcade", 40, 10, Booth.BoothType.source),
    };
    /// <summary>
    /// Each pair indexes booths, so (1, 4) joins Carousel and Arcade. A pair is listed once, and
    /// Game adds it to both booths.
    /// </summary>
    static readonly (int, int)[] paths = { (0, 1), (0, 2), (1, 3), (2, 3), (1, 4), (3, 4) };

    public static void Register()
    {
        Engine.RegisterScene(0, Intro);
        Engine.RegisterScene(1, Game);
        Engine.RegisterScene(2, Win);

        // The arrow's collider stands above the Npcs', so a click at a booth with an arrow takes it.
        GameObject arrow = new GameObject("MovementArrow");
        arrow.AddComponent<ArrowBoothHolder>();
        // The arrow's sphere is centred 4 up with radius 2, so a downward ray meets it at height
        // 6. That is above the Visitor's sphere, whose top is at 2.
        AddCollider(arrow, 4, 2);
        // A registered GameObject leaves the scene list, so only clones made by Instantiate are
        // updated, found or hit by rays.
        Engine.RegisterResource("MovementArrow", arrow);

        GameObject player = new GameObject("PlayerSprite");
        player.AddComponent<Player>().movementArrowPrefab = arrow;
        player.AddComponent<Animator>();
        Engine.RegisterResource("PlayerSprite", player);

        GameObject npc = new GameObject("Visitor");
        npc.AddComponent<Npc>();
        npc.AddComponent<Animator>();
        AddCollider(npc, 0, 1);
        // LoadAll matches keys that start with its path and a slash, so
        // Resources.LoadAll("NPCSprites") returns this prefab.
        Engine.RegisterResource("NPCSprites/Visitor", npc);

        // Missing art: blank portraits.
        for (int i = 0; i < 3; i++)
        {
            Engine.RegisterResource("BioImages/Portrait" + i, new Sprite { name = "Portrait" + i });
        }
    }

    static void Intro()
    {
        new GameObject("ImortalStorage") { tag = "Imortal" }.AddComponent<ImortalStorage>();
        AddButton("Start", null, new GameObject("IntroController").AddComponent<IntroController>().OnStartButtonClick);
    }

    static void Game()
    {
        // The tag lets Camera.main find it. From above (20, 10), the middle of the booths, size 30
        // shows 60 by 80 units, which covers the 40 by 20 fair.
        Camera camera = new GameObject("MainCamera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(20, 50, 10);
        camera.orthographicSize = 30;
        GameObject god = new GameObject("God");

        // Booths are made in table order, so fair[i] matches booths[i], and every booth exists
        // before the loop wires the neighbours.
        Booth[] fair = booths.Select(b => new GameObject(b.name).AddComponent<Booth>()).ToArray();
        for (int i = 0; i < fair.Length; i++)
        {
            fair[i].transform.position = new Vector3(booths[i].x, 0, booths[i].z);
            fair[i].boothType = booths[i].type;
            // The other end of a pair is its sum minus i. For Carousel, i = 1, the pairs (0, 1),
            // (1, 3) and (1, 4) give 0, 3 and 4. ToArray runs the query while i still holds this
            // value.
            fair[i].adjacentBooths = paths.Where(p => p.Item1 == i || p.Item2 == i).Select(p => fair[p.Item1 + p.Item2 - i]).ToArray();
        }

        GameObject manager = new GameObject("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        gm.entrance = fair[0];
        gm.god = god;
        // The file is read from the program's folder. Scene builders do not run through
        // Engine.Call, so a missing file throws out of the frame.
        gm.names = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "names.txt")));
        gm.bios = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "bios.txt")));
        // These are children of the manager, so destroying it or making it inactive takes them
        // too.
        gm.standingMusic = AddChild("StandingMusic", manager).AddComponent<AudioSource>();
        gm.walkingMusic = AddChild("WalkingMusic", manager).AddComponent<AudioSource>();
        gm.numberOfTurns = 50;
        gm.NumberOfPeople = 10;

        GameObject canvas = new GameObject("Canvas");
        GameObject bubble = AddChild("BioBubble", canvas);
        AddChild("BioText", bubble).AddComponent<Text>();
        AddChild("NameText", bubble).AddComponent<Text>();
        AddChild("SickOverlayImage", bubble).AddComponent<Image>().color = new Color(0.8f, 0.1f, 0.1f, 0);
        AddChild("ProfileImage", bubble).AddComponent<Image>();
        new GameObject("ClockHand").AddComponent<RectTransform>();
        AddChild("TimeLabel", canvas).AddComponent<Text>();

        PlayerController pc = new GameObject("PlayerController").AddComponent<PlayerController>();
        pc.gm = gm;
        pc.mainCamera = camera;
        pc.biobubble = canvas.AddComponent<BioBubble>();
        pc.mouseClickButton = "Fire1";
        pc.returnToFocusButton = "Focus";
        pc.focusTarget = fair[0].gameObject;
        pc.focusCenter = new Vector2(0, 10);
        pc.minZoom = 10;
        pc.maxZoom = 60;
        pc.speed = 20;

        // Outside god: god's StepBack broadcast must not reach GameUI.StepBack.
        GameUI ui = canvas.AddComponent<GameUI>();
        ui.gm = gm;
        ui.pc = pc;
        AddButton("ClockForward", canvas, ui.StepForward);
        AddButton("ClockBack", canvas, ui.StepBack);
        AddButton("Needle", canvas, ui.OnClickNeedle);
        // This is a child of the bubble, so while the bubble is inactive, Find skips it and press
        // CloseBio gives the help text.
        AddButton("CloseBio", bubble, pc.biobubble.HideBio);
    }

    static void Win()
    {
        WinController win = new GameObject("WinController").AddComponent<WinController>();
        win.scoreText = new GameObject("ScoreText").AddComponent<Text>();
        AddButton("Reset", null, win.OnResetButtonClick);
    }

    static GameObject AddChild(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // The parent setter also lists the child with its parent, which is how Tree, broadcasts
        // and destruction reach it. A null parent leaves the child at the root.
        child.transform.parent = parent?.transform;
        return child;
    }

    static void AddButton(string name, GameObject parent, System.Action onClick) => AddChild(name, parent).AddComponent<Button>().onClick = onClick;

    static void AddCollider(GameObject gameObject, float height, float radius)
    {
        SphereCollider collider = gameObject.AddComponent<SphereCollider>();
        collider.center = new Vector3(0, height, 0);
        collider.radius = radius;
    }
}
