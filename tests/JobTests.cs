/*
 * Drives the game end to end through Host by starting it and sending text commands (presses,
 * clicks, keys, drags, scrolls), then checks the scene objects, UI texts and GameManager state
 * that result. StartGame, Find, NearestBooth and Standing are shared helpers that RuleTests and
 * TurnTests import with using static. Every test calls Host.Start, directly or through StartGame,
 * before sending any command.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each from the start command through the example's scenes.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Starts the host and presses Start, then returns the GameManager found afterwards;
    /// FindObjectOfType gives null if none exists.
    /// </summary>
    internal static GameManager StartGame()
    {
        Host.Start();
        Host.Do("press Start");
        return Object.FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// Looks an object up by name and takes its component; if no object has that name,
    /// GameObject.Find gives null and the GetComponent call on it throws.
    /// </summary>
    internal static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Picks the booth whose position is nearest the visitor by straight-line distance; OrderBy is
    /// stable, so ties keep the order FindObjectsOfType returned, and First throws if there are no
    /// booths.
    /// </summary>
    internal static Booth NearestBooth(Component visitor) => Object.FindObjectsOfType<Booth>().OrderBy(b => Vector3.Distance(b.transform.position, visitor.transform.position)).First();

    /// <summary>
    /// The spot a player is expected to stand on a booth is its position raised 1.5 on y, e.g. a
    /// booth at (2, 0, 3) gives (2, 1.5, 3).
    /// </summary>
    internal static Vector3 Standing(Booth booth) => booth.transform.position + new Vector3(0, 1.5f, 0);

    [Fact]
    public void StartLoadsTheGameAndTheStoreSurvives()
    {
        Host.Start();
        // Read before the Start press, so Assert.Same can show that the same instance is still
        // there after the scene changes.
        ImortalStorage store = Object.FindObjectOfType<ImortalStorage>();
        Host.Do("press Start");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        Assert.Null(GameObject.Find("Start"));
        Assert.Same(store, Object.FindObjectOfType<ImortalStorage>());
    }

    [Fact]
    public void NewGamePlacesThePlayerAndTheCrowd()
    {
        GameManager gm = StartGame();
        // Both lists are split on Windows line endings; SkipLast(1) below keeps the final piece
        // out of the accepted values.
        string[] names = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "names.txt")).Split("\r\n");
        string[] bios = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "bios.txt")).Split("\r\n");

        Assert.Equal(Standing(gm.entrance), GameObject.Find("PlayerCharacter").transform.position);
        // Exactly ten Npcs, in order: Person0 to Person8, then Person9999.
        Assert.Equal(Enumerable.Range(0, 9).Select(i => "Person" + i).Append("Person9999"), gm.npcs.Select(n => n.name));
        foreach (Npc npc in gm.npcs)
        {
            Assert.Contains(npc.Name, names.SkipLast(1));
            Assert.Contains(npc.Bio, bios.SkipLast(1));
            // Every Npc has one infection flag per turn, 50 in all, and only Person9999 is
            // infected at turn 0.
            Assert.Equal(50, npc.Infected.Length);
            Assert.Equal(npc.name == "Person9999", npc.Infected[0]);
        }
        Booth[] booths = Object.FindObjectsOfType<Booth>();
        Assert.All(booths, b => Assert.Equal(gm.god.transform, b.transform.parent));
        Assert.All(booths, b => Assert.Equal(50, b.infectedTimeLine.Length));
        // The label counts turns from 1, so turn 0 reads 1/50.
        Assert.Equal("1/50", Find<Text>("TimeLabel").text);
        Assert.Equal(0.25f, gm.standingMusic.volume);
        Assert.Equal(0, gm.walkingMusic.volume);
    }

    [Fact]
    public void ClickingANeighbourMovesEveryoneOneTurn()
    {
        GameManager gm = StartGame();
        Booth carousel = Find<Booth>("Carousel");
        Host.Do("click Carousel");

        Assert.Equal(1, gm.GetCurrentTimeStep());
        Assert.Equal(Standing(carousel), GameObject.Find("PlayerCharacter").transform.position);
        Assert.Equal(0.25f, gm.standingMusic.volume);
        // The arrows now stand for the carousel's neighbours, in the same order as its
        // adjacentBooths.
        Assert.Equal(carousel.adjacentBooths, Object.FindObjectsOfType<ArrowBoothHolder>().Select(a => a.representing));
        // Each Npc ends nearest one of the entrance's neighbours, one step on from the entrance.
        Assert.All(gm.npcs, n => Assert.Contains(NearestBooth(n), gm.entrance.adjacentBooths));
        // The booths worked out the turn and emptied their visitor lists.
        Assert.All(Object.FindObjectsOfType<Booth>(), b => Assert.Empty(b.npcs));

        // A click on FoodCourt from the carousel is expected to change neither the turn nor the
        // player's spot.
        Host.Do("click FoodCourt");
        Assert.Equal(1, gm.GetCurrentTimeStep());
        Assert.Equal(Standing(carousel), GameObject.Find("PlayerCharacter").transform.position);
    }

    [Fact]
    public void JumpTurnsTimeBackOneTurn()
    {
        GameManager gm = StartGame();
        // At turn 0 there is no earlier turn, so the turn stays 0.
        Host.Do("key Jump");
        Assert.Equal(0, gm.GetCurrentTimeStep());

        Host.Do("click Carousel");
        Host.Do("key Jump");
        Assert.Equal(0, gm.GetCurrentTimeStep());
        Assert.Equal(Standing(gm.entrance), GameObject.Find("PlayerCharacter").transform.position);
        // Going back restores every Npc to the entrance and the arrows to the entrance's
        // neighbours.
        Assert.All(gm.npcs, n => Assert.Equal(gm.entrance, NearestBooth(n)));
        Assert.Equal(gm.entrance.adjacentBooths, Object.FindObjectsOfType<ArrowBoothHolder>().Select(a => a.representing));
    }

    [Fact]
    public void ClockTurnsAndTurningItBackRevertsTheGame()
    {
        GameManager gm = StartGame();
        Host.Do("click Carousel");
        Host.Do("press ClockForward");
        Assert.Equal("2/50", Find<Text>("TimeLabel").text);
        // For a hand turned about z alone, rotation.z is sin(angle/2), so -sin(pi/12) means -30
        // degrees after one step forward.
        Assert.Equal(-System.Math.Sin(System.Math.PI / 12), GameObject.Find("ClockHand").transform.rotation.z, 5);

        Host.Do("press ClockBack");
        Assert.Equal("1/50", Find<Text>("TimeLabel").text);
        Assert.Equal(0, GameObject.Find("ClockHand").transform.rotation.z, 5);
        // ClockBack reverts the game itself as well as the label: turn 0, and the player back at
        // the entrance.
        Assert.Equal(0, gm.GetCurrentTimeStep());
        Assert.Equal(Standing(gm.entrance), GameObject.Find("PlayerCharacter").transform.position);

        Host.Do("press ClockBack");
        Assert.Equal("1/50", Find<Text>("TimeLabel").text);
        // Fifty forward presses from turn 0 would pass the end, yet the label must stop at 50/50.
        for (int i = 0; i < 50; i++)
        {
            Host.Do("press ClockForward");
        }
        Assert.Equal("50/50", Find<Text>("TimeLabel").text);
    }

    [Fact]
    public void ClickingAnNpcShowsItsBio()
    {
        GameManager gm = StartGame();
        foreach (Npc npc in new[] { gm.npcs[3], gm.npcs[9] })
        {
            // Lifted above the crowd at the entrance, so the ray takes it.
            npc.transform.position += new Vector3(0, 1 + npc.name.Length, 0);
            Host.Do("click " + npc.name);
            Assert.Equal(npc.Name, Find<Text>("NameText").text);
            Assert.Equal(npc.Bio, Find<Text>("BioText").text);
            Assert.Same(npc.Image, Find<Image>("ProfileImage").sprite);
            Color overlay = Find<Image>("SickOverlayImage").color;
            // Overlay alpha is 0.5 only for the infected Person9999 and 0 for the others, while
            // red is 0.8 either way.
            Assert.Equal(npc.name == "Person9999" ? 0.5f : 0, overlay.a);
            Assert.Equal(0.8f, overlay.r);
        }
        Host.Do("press CloseBio");
        Assert.Null(GameObject.Find("BioBubble"));
    }

    [Fact]
    public void CameraPansZoomsAndFocuses()
    {
        StartGame();
        Camera camera = Camera.main;
        PlayerController pc = Object.FindObjectOfType<PlayerController>();
        Vector3 before = camera.transform.position;
        // The orthographic view spans 2*orthographicSize units, divided here over 600 pixels; a
        // size of 5 would give 1/60 of a unit a pixel.
        float unitsPerPixel = 2 * camera.orthographicSize / 600;
        Host.Do("drag 60 -30");
        // A drag of 60 right and 30 down moves the camera the other way: x falls by 60 pixels'
        // worth, z rises by 30.
        Assert.Equal(before.x - 60 * unitsPerPixel, camera.transform.position.x, 3);
        Assert.Equal(before.z + 30 * unitsPerPixel, camera.transform.position.z, 3);

        // Scroll amounts this large are clamped: scrolling in stops at minZoom, scrolling out at
        // maxZoom.
        Host.Do("scroll 100");
        Assert.Equal(pc.minZoom, camera.orthographicSize);
        Host.Do("scroll -100");
        Assert.Equal(pc.maxZoom, camera.orthographicSize);

        Host.Do("key Focus");
        Vector3 target = pc.focusTarget.transform.position;
        // Focus puts the camera over the target's x and z plus focusCenter (its x added to x, its
        // y to z), keeping the camera's height.
        Assert.Equal(new Vector3(target.x + pc.focusCenter.x, before.y, target.z + pc.focusCenter.y), camera.transform.position);
    }

    [Fact]
    public void NeedleScoresTheLastTurnAndLoadsTheWinScene()
    {
        GameManager gm = StartGame();
        Npc[] npcs = gm.npcs.ToArray();
        Host.Do("press Needle");
        Assert.NotNull(Object.FindObjectOfType<WinController>());
        // The score counts Npcs not infected at turn 49, the last of the 50 turns.
        Assert.Equal(npcs.Count(n => !n.Infected[49]), Object.FindObjectOfType<ImortalStorage>().score);
    }

    [Fact]
    public void WinShowsTheScoreAndResetStartsAfresh()
    {
        StartGame();
        Host.Do("press Needle");
        ImortalStorage store = Object.FindObjectOfType<ImortalStorage>();
        Assert.Equal("You Saved " + store.score, Find<Text>("ScoreText").text);

        Host.Do("press Reset");
        Assert.NotNull(GameObject.Find("Start"));
        // After Reset exactly one storage exists, and it is a new instance.
        ImortalStorage fresh = Assert.Single(Object.FindObjectsOfType<ImortalStorage>());
        Assert.NotSame(store, fresh);
    }

    [Fact]
    public void PlayerVaccinatesAndFlagsUpToThree()
    {
        GameManager gm = StartGame();
        Player player = Find<Player>("PlayerCharacter");
        Npc sick = gm.npcs[9];
        // After Vaccinate and a Contract, Person9999 has no infected turn left and a chance of 0,
        // although it was infected at turn 0.
        player.Vaccinate(sick);
        sick.Contract(false);
        Assert.DoesNotContain(true, sick.Infected);
        Assert.Equal(0, sick.infectionChance);
        player.Vaccinate(gm.npcs[0]);
        // A second vaccination leaves that Npc's infectionChance nonzero.
        Assert.NotEqual(0, gm.npcs[0].infectionChance);

        // The first three flags succeed; the fourth returns false and leaves that Npc unflagged.
        Assert.All(gm.npcs.Take(3), n => Assert.True(player.FlagNPC(n)));
        Assert.False(player.FlagNPC(gm.npcs[3]));
        Assert.False(gm.npcs[3].Flag);
        Assert.True(gm.npcs[0].Flag);
    }
}
