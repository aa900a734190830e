/*
 * Checks the infection rules booth by booth: visitors go straight into a Booth's list, the booth
 * works out one step, and the test reads the Npc and booth timelines. xUnit builds a new class
 * instance for each test, so the field initialiser gives each test its own game at turn 0. Healthy
 * clears one Npc's timeline, and Sick is Person9999, infected from the start.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// The infection rules that the turns rest on, in a new game at turn 0.
/// </summary>
public class RuleTests
{
    readonly GameManager gm = StartGame();

    /// <summary>
    /// Replaces the Npc's timeline with numberOfTurns false flags and sets its infectionChance to
    /// 1.
    /// </summary>
    Npc Healthy(int index)
    {
        Npc npc = gm.npcs[index];
        npc.Infected = new bool[gm.numberOfTurns];
        npc.infectionChance = 1;
        return npc;
    }

    Npc Sick => gm.npcs[9];

    /// <summary>
    /// Visitors are added in the order given, the booth works out its step, and Engine.Run follows
    /// before any result is read.
    /// </summary>
    static void Visit(string boothName, params Npc[] visitors)
    {
        Booth booth = Find<Booth>(boothName);
        booth.npcs.AddRange(visitors);
        booth.BoothStepForward();
        Engine.Run();
    }

    [Fact]
    public void SourceIsContaminatedByAnInfectedVisitorAndInfectsEveryVisitorFromThen()
    {
        Npc first = Healthy(0), second = Healthy(1);
        Visit("FoodCourt", first);
        // A healthy visitor alone at a clean food court stays well.
        Assert.False(first.Infected[0]);

        Visit("FoodCourt", Sick, first);
        // Once the sick one visits, the food court is contaminated for every turn, and the visitor
        // who came with it is infected.
        Assert.All(Find<Booth>("FoodCourt").infectedTimeLine, Assert.True);
        Assert.True(first.Infected[0]);

        Visit("FoodCourt", second);
        // A later visitor who never met the sick one still catches it from the booth.
        Assert.True(second.Infected[0]);
    }

    [Fact]
    public void TradePairsVisitorsInNameOrderAndLeavesAnOddLastOneOut()
    {
        Npc person0 = Healthy(0), person1 = Healthy(1), person2 = Healthy(2);
        // Sorted by name this gives the pair Person0 with Person1, and Person9999 is left out, so
        // nobody is infected.
        Visit("Carousel", Sick, person1, person0);
        Assert.False(person0.Infected[0] || person1.Infected[0]);

        // With four visitors the pairs are Person0 with Person1 and Person2 with Person9999, so
        // only Person2 is infected.
        Visit("Carousel", person2, Sick, person1, person0);
        Assert.True(person2.Infected[0]);
        Assert.False(person0.Infected[0] || person1.Infected[0]);
    }

    [Fact]
    public void SafeBoothPassesNothingOn()
    {
        Npc visitor = Healthy(0);
        Visit("Entrance", Sick, visitor);
        Assert.False(visitor.Infected[0]);
    }

    [Fact]
    public void ContractRollsUnlessGuaranteedAndInfectsFromTheCurrentTurnOn()
    {
        // The click moves to turn 1 first, so Contract(true) infects from index 1 and leaves index
        // 0 false.
        Host.Do("click Carousel");
        Npc npc = Healthy(0);
        npc.infectionChance = 0;
        npc.Contract(false);
        Assert.DoesNotContain(true, npc.Infected);

        npc.Contract(true);
        Assert.False(npc.Infected[0]);
        Assert.All(npc.Infected.Skip(1), Assert.True);
    }

    [Fact]
    public void AKissOnAKissTurnPassesTheInfectionOn()
    {
        Host.Do("click Carousel");
        // Ten Npcs on the entrance's two neighbours: some booth holds two; the last of them kisses
        // the first, who came to the booth first.
        Npc[] pair = gm.npcs.GroupBy(NearestBooth).First(g => g.Count() > 1).ToArray();
        Npc kissed = pair.First(), kisser = pair.Last();
        // With every booth safe, only the kiss can pass the infection on.
        foreach (Booth booth in Object.FindObjectsOfType<Booth>())
        {
            booth.boothType = Booth.BoothType.safe;
        }
        for (int i = 0; i < gm.npcs.Count; i++)
        {
            Healthy(i).DTK = new bool[gm.numberOfTurns];
        }
        // The kisser is infected at turn 1 and set to kiss on that turn.
        kisser.Infected[1] = kisser.DTK[1] = true;

        // Going back to turn 0 and replaying the move works turn 1 out again with these flags.
        Host.Do("key Jump");
        Host.Do("click Carousel");
        Assert.True(kissed.Infected[1]);
        Assert.Equal(2, gm.npcs.Count(n => n.Infected[1]));
        // Exactly the kisser and the kissed are infected at turn 1, both kiss flags end false, and
        // the kisser's animator is in Kiss.
        Assert.False(kisser.DTK[1] || kissed.DTK[1]);
        Assert.Equal("Kiss", kisser.GetComponent<Animator>().state);
    }
}
