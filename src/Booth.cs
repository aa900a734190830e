/*
 * A map node that collects the Npcs standing on it each turn and, a second after a step, spreads
 * infection among them according to its type. Npcs add themselves to npcs when GameManager
 * broadcasts StepForward or StepBack. The booth broadcast that follows queues CalcInfection, which
 * works on that list and then clears it for the next turn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Booth : MonoBehaviour
{
    private GameManager gm;

    public Booth[] adjacentBooths;
    public int boothNode;
    public List<Npc> npcs = new List<Npc>();
    public bool[] infectedTimeLine;
    public BoothType boothType;

    static int CompareName(Npc x, Npc y)
    {
        string xName = x.gameObject.name;
        string yName = y.gameObject.name;
        return xName.CompareTo(yName);
    }

    public void InitBooth(int numberOfTurns)
    {
        // Holds one flag per turn; GameManager sizes it with numberOfTurns before play starts.
        infectedTimeLine = new bool[numberOfTurns];
    }

    // Start is called before the first frame update
    void Start()
    {
        gameObject.tag = "Booth";
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Contract()
    {
        // Marks the booth infected from the current turn through the last one, so later visitors
        // can still catch it.
        for (int i = currTime; i < infectedTimeLine.Length; i++)
        {
            infectedTimeLine[i] = true;
        }
    }

    public enum BoothType
    {
        safe, source, trade
    }

    public static int currTime;

    void CalcInfection()
    {
        // Sorting by object name fixes which Npcs pair up in a trade booth.
        npcs.Sort(CompareName);
        switch (boothType)
        {
            case BoothType.safe:
                break;
            case BoothType.source:
                // In a source booth, an infected visitor taints the booth, and then every visitor
                // present risks Contract at its own chance.
                if (npcs.Any(s => s.Infected[currTime]))
                {
                    Contract();
                }
                if (infectedTimeLine[currTime])
                {
                    foreach (Npc npc in npcs)
                    {
                        npc.Contract(false);
                    }
                }
                break;
            case BoothType.trade:
                // Npcs are checked in adjacent pairs after sorting: with 5 Npcs, (0,1) and (2,3)
                // are checked and index 4 is left out.
                for (int i = 0; i < npcs.Count - 1; i += 2)
                {

                    if (npcs[i].Infected[currTime] || npcs[i + 1].Infected[currTime])
                    {
                        npcs[i].Contract(false);
                        npcs[i + 1].Contract(false);
                    }
                }
                break;
            default:
                break;
        }
        npcs.Clear();
    }

    public void BoothStepForward()
    {
        // The one-second delay lets every Npc add itself to npcs first.
        Invoke("CalcInfection", 1f);
    }

    public void BoothStepBack()
    {
        // Stepping back re-runs the calculation for the turn that was stepped back to.
        Invoke("CalcInfection", 1f);
    }
}
