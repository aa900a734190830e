/*
 * Plays a game to the end of its turn range and into a second game, checking GameManager's turn
 * and the currTime statics that Booth, Npc and Player keep. The player moves between carousel and
 * entrance, Needle skips to the end, and Reset with Start begins again.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// GameManager's turns at the end of a game and into the next.
/// </summary>
public class TurnTests
{
    [Fact]
    public void TheTurnStopsAtTheLastOne()
    {
        GameManager gm = StartGame();
        // Odd moves go to the carousel, so the 49th move reaches turn 49 there; the 50th, to the
        // entrance, is refused because 49 is the last turn.
        for (int turn = 1; turn <= 50; turn++)
        {
            Host.Do(turn % 2 == 1 ? "click Carousel" : "click Entrance");
        }
        Assert.Equal(49, gm.GetCurrentTimeStep());
        Assert.Equal(new[] { 49, 49, 49 }, new[] { Booth.currTime, Npc.currTime, Player.currTime });
        Assert.Equal(Standing(Find<Booth>("Carousel")), GameObject.Find("PlayerCharacter").transform.position);
    }

    [Fact]
    public void FastForwardWorksOutTheContagionOfEverySkippedTurn()
    {
        GameManager gm = StartGame();
        Npc[] npcs = gm.npcs.ToArray();
        foreach (Npc npc in npcs)
        {
            npc.infectionChance = 1;
        }
        Host.Do("press Needle");
        int score = Object.FindObjectOfType<ImortalStorage>().score;
        // A score under nine means at least two of the ten Npcs are sick at turn 49, so contagion
        // was worked out for the skipped turns.
        Assert.True(score < npcs.Length - 1);
        Assert.Equal(npcs.Count(n => !n.Infected[49]), score);
    }

    [Fact]
    public void ASecondRunStartsAtTurnZero()
    {
        StartGame();
        Host.Do("press Needle");
        Host.Do("press Reset");
        Host.Do("press Start");
        GameManager gm = Object.FindObjectOfType<GameManager>();
        // The new game again starts with the last Npc infected at turn 0.
        Assert.True(gm.npcs.Last().Infected[0]);

        Host.Do("click Carousel");
        // The static counters start over with the new game, so its first move takes them to 1.
        Assert.Equal(new[] { 1, 1 }, new[] { Booth.currTime, Npc.currTime });
        Assert.Equal(Standing(Find<Booth>("Carousel")), GameObject.Find("PlayerCharacter").transform.position);
    }
}
