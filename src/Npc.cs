using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A visitor with a set path; each index of Infected, DTK and _path is one turn.
/// </summary>
public class Npc : MonoBehaviour
{
    private bool _playerInit = false;

    private string _name;
    private string _bio;
    private Booth[] _path;
    private Vector3[] _locInNode;
    private Sprite _image;

    public string Bio { get => _bio; }
    public Sprite Image { get => _image; }
    public string Name { get => _name; }

    public Transform CurrentPosi { get => gameObject.transform; }

    public bool[] Infected;
    public bool[] DTK;
    protected int kissPeriod;
    /// <summary>
    /// Shared turn index, moved only by GameManager.
    /// </summary>
    public static int currTime;

    public bool CurrentlyInfected => Infected[currTime];

    private bool _isFlagged;

    public bool Flag
    {
        get { return _isFlagged; }
        set { _isFlagged = value; }
    }

    private Animator _animator;

    public bool isMoveing = false;

    public float infectionChance = 0.25f;
    private static System.Random rand = new System.Random();

    // Start is called before the first frame update
    void Start()
    {
        _animator = gameObject.GetComponent<Animator>();
        _animator.Play("Idle");

        // Tag as NPC
        gameObject.tag = "Npc";

        // An Npc made by InitNpc keeps the period its DTK pattern was made from.
        if (!_playerInit)
            kissPeriod = rand.Next(1, 5);
    }

    public void InitNpc(string Name, string Bio, bool IsInfected, int PathLength, Booth EnterPoint, Sprite bioImage)
    {
        // store the name
        _name = Name;

        // store the bio
        _bio = Bio;

        // set up the other arrays
        _path = new Booth[PathLength];
        _locInNode = new Vector3[PathLength];

        // store the sprite image
        _image = bioImage;

        //  assign the random value between 1 and 5
        kissPeriod = rand.Next(1,5);

        // assign the random value between 0 and 0.5
        infectionChance = Random.Range(0f,0.5f);

        //initialise infection status of npc
        Infected = new bool[PathLength];
        if (IsInfected == true)
        {
            // Passing true skips the chance roll, so the Npc is infected from currTime onwards.
            Contract(true);
        }

        //initialise dtk array
        DTK = new bool[PathLength];

        //generate a random path for the npc
        GeneratePath(EnterPoint);

        //generate kisstrual cycle time points
        GenerateKisstrualCycle();
        _playerInit = true;
    }

    /// <summary>
    /// Each turn moves to a random neighbour of the booth before, starting at the entrance.
    /// </summary>
    private void GeneratePath(Booth Start)
    {
        // Generate a random path for the path of appropriate length
        for (int i = 0; i < _path.Length; i++)
        {
            if (i == 0)
            {
                _path[i] = Start;
            }
            else
            {
                int range = rand.Next(0, _path[i - 1].adjacentBooths.Length);
                _path[i] = _path[i - 1].adjacentBooths[range];
            }
            // Random.Range with ints gives -5 to 4, a spread around the booth centre.
            _locInNode[i] = _path[i].transform.position + new Vector3(Random.Range(-5, 5), 1.5f, Random.Range(-5, 5));
        }
    }

    private void GenerateKisstrualCycle()
    {
        // Generate a kisstrual period that starts at the first step and repeats
        for (int i = 0; i < DTK.Length; i++)
        {
            // With period 3, turns 0, 3, 6 … are true.
            if (i % kissPeriod == 0)
            {
                DTK[i] = true;
            }
            else
            {
                DTK[i] = false;
            }
        }
    }

    

    /// <summary>
    /// Move the npc forward one step
    /// </summary>
    public void StepForward()
    {
        // Registers at this turn's booth so Booth.CalcInfection and the kiss loop can find it.
        _path[currTime].npcs.Add(this);
        Move();
    }

    /// <summary>
    /// Move the npc back one step
    /// </summary>
    public void StepBack()
    {
        _path[currTime].npcs.Add(this);
        Move();
        // Clears this turn's kiss flag when stepping back onto it.
        if (currTime % kissPeriod == 0 && DTK[currTime] == true)
        {
            DTK[currTime] = false;
        }
    }

    public void Idle()
    {
        _animator.Play("Idle");
    }

    public void Move()
    {
        StartCoroutine(phsyicalMovement(_locInNode[currTime], true));
    }

    private void Kiss(Npc target)
    {
        transform.rotation = Quaternion.identity;
        _animator.Play("Kiss");
        target.ReceiveKiss(this);

        //Potential transmission
        if (Infected[currTime] == true)
        {
            target.Contract(false);
        }
        //Turn off the DTK
        DTK[currTime] = false;

    }

    public void ReceiveKiss(Npc sender)
    {
        transform.rotation = Quaternion.identity;
        transform.position = sender.transform.position + new Vector3(1.25f, 0f);
        sender.transform.Rotate(Vector3.up, 180f);
        _animator.Play("Kiss");
        //Potential transmission from the sender to the target
        if (Infected[currTime] == true)
        {
            sender.Contract(false);
        }
        // Turn off the DTK
        DTK[currTime] = false;

    }

    /// <summary>
    /// Contract an infection
    /// </summary>
    public void Contract(bool guaranteed)
    {
        // A failed roll leaves the Npc unchanged; a success infects every turn from now to the
        // end.
        if (Random.Range(0f, 1f) < infectionChance || guaranteed)
        {
            for (int j = currTime; j < Infected.Length; j++)
            {
                Infected[j] = true;
            }

        }

    }


    /// <summary>
    /// Remove the infection, doesn't provide immunity though!
    /// </summary>
    public void ReceiveVaccine()
    {
        // Clears from now on and sets infectionChance to 0, though Contract(true) still infects.
        for (int j = currTime; j < Infected.Length; j++)
        { Infected[j] = false; }
        infectionChance = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_playerInit)
            return;
        


    }

    /// <summary>
    /// Moves over 200 frames whatever the distance, then tries one kiss at the new booth.
    /// </summary>
    IEnumerator phsyicalMovement(Vector3 endPos, bool forward)
    {
        isMoveing = true;
        Vector3 startPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        int numberOfSteps = 200;

        _animator.Play("Walk");
        
        // Turns the sprite toward the direction of travel; rotation.y is a quaternion part, 0 or 1
        // for these two facings.
        if (endPos.x <= startPos.x
            && gameObject.transform.rotation.y == 0)
        {
            gameObject.transform.Rotate(Vector3.up, 180f);
        }
        else if (endPos.x > startPos.x
            && gameObject.transform.rotation.y == 1)
        {
            gameObject.transform.Rotate(Vector3.up, -180f);
        }

        for (int i = 0; i < numberOfSteps; i++)
        {
            float increment = (float)i / numberOfSteps;
            gameObject.transform.position = Vector3.Lerp(startPos, endPos, increment);

            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.position = endPos;
        isMoveing = false;
        var kissed = false;

        //Movement has finished - chance to pick up kisstrual suite
        foreach (var _npc in _path[currTime].npcs)
        {
            // Kisses the first other Npc at the same booth, and only on a kiss turn; distance is
            // not checked.
            if (_path[currTime] == _npc._path[currTime]
                && _npc != this
                && DTK[currTime] == true)
            {
                Kiss(_npc);
                kissed = true;
                break;
            }

        }
        if (!kissed) _animator.Play("Idle");

    }
}
