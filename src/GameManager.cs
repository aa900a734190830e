using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Builds the crowd and booths and moves shared time forward or back.
/// </summary>
public class GameManager : MonoBehaviour
{

    //Scripts refences
    [Header("Scene refrences")]
    public Booth entrance;
    public GameObject[] boothNodes;
    [Header("Prefabs")]
    public GameObject playerPrefab;

    //Game preferences
    [Header("People Assets")]
    public TextAsset names;
    public TextAsset bios;
    private string[] storedNames;
    private string[] storedBios;
    private Sprite[] bioImages;
    private GameObject[] sprites;

    [Header("Music")]
    public AudioSource standingMusic;
    public AudioSource walkingMusic;

    //Game state
    private int currentTimeStep;
    [Header("Parent")]
    public GameObject god;

    //Scorekeep
    public List<Npc> notSick;
    ImortalStorage im;

    //Generation phase
    [Header("Game Generation Phase")]
    public int numberOfTurns = 50;
    public int NumberOfPeople = 10;

    public List<Npc> npcs = new List<Npc>();
    private List<Booth> booths = new List<Booth>();

    // Start is called before the first frame update
    void Start()
    {

    }

    private void Awake()
    {
        im = GameObject.FindGameObjectWithTag("Imortal").GetComponent<ImortalStorage>();
        //split the names and bios based upon the new line character and load in all sprites
        storedNames = Regex.Split(names.text, "\r\n");
        storedBios = Regex.Split(bios.text, "\r\n");
        bioImages = Resources.LoadAll<Sprite>("BioImages");

        sprites = Resources.LoadAll<GameObject>("NPCSprites");
        SetupMusic();
        // Runs in Awake so Npcs and booth timelines exist before any Start uses them.
        GenerateGame();
    }

    private void SetupMusic()
    {
        // If the game has a standing music source, play it
        if (standingMusic != null)
        {
            standingMusic.Play();
        }
        // If the game has a walking music source, play it
        if (walkingMusic != null)
        {
            walkingMusic.Play();
        }
        // Both tracks play the whole time; only their volumes are switched.
        PlayMusic(false);
    }

    private void Update()
    {
    }

    void GenerateGame()
    {
        // The shared turns go back to 0 before the Npcs are made; a last run left them at its end.
        Booth.currTime = 0;
        Npc.currTime = 0;
        createPlayer();
        //create the npcs, the last one infected
        for (int i = 0; i < NumberOfPeople - 1; i++)
        {
            CreateNpc(false, i);
        }
        // The last Npc starts infected; id 9999 keeps its name apart from the others.
        CreateNpc(true, 9999);

        booths.AddRange(FindObjectsOfType<Booth>());
        foreach (Booth booth in booths)
        {
            booth.transform.parent = god.transform;
            // Booths are put under god so BroadcastMessage reaches BoothStepForward and
            // BoothStepBack.
            booth.InitBooth(numberOfTurns);
        }
    }

    private void CreateNpc(bool infected, int id)
    {
        GameObject newNpc = Instantiate(sprites[Random.Range(0, sprites.Length)], entrance.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        newNpc.transform.parent = god.transform;
        newNpc.name = "Person" + id.ToString();
        Npc newNpcScr = newNpc.GetComponent<Npc>();
        npcs.Add(newNpcScr);

        // The upper bound of Random.Range with ints is excluded, so the last name, bio and image
        // are never picked.
        string name = storedNames[Random.Range(0, storedNames.Length - 1)];
        string bio = storedBios[Random.Range(0, storedBios.Length - 1)];
        Sprite image = bioImages[Random.Range(0, bioImages.Length - 1)];

        newNpcScr.InitNpc(name, bio, infected, numberOfTurns, entrance, image);
    }

    private void createPlayer()
    {
        GameObject playerChar = Instantiate(Resources.Load<GameObject>("PlayerSprite"), entrance.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        playerChar.name = "PlayerCharacter";
        playerChar.transform.parent = god.transform;

        // Takes the first PlayerController in the scene, not one on the new object.
        PlayerController pc = FindObjectOfType<PlayerController>();
        pc.InitPlayerCharacter(playerChar);
    }

    public bool stepForward()
    {
        // Stops at numberOfTurns - 1, the last index of every per-turn array.
        if (currentTimeStep < numberOfTurns - 1)
        {
            currentTimeStep++;
            Booth.currTime++;
            Npc.currTime++;
            Player.currTime++;
            // Npcs get StepForward before booths, so the 1s booth calculation sees the filled npcs
            // lists.
            god.BroadcastMessage("StepForward");
            god.BroadcastMessage("BoothStepForward");
            return true;
        }

        return false;
    }

    public bool stepBack()
    {
        if (currentTimeStep > 0)
        {
            currentTimeStep--;
            Booth.currTime--;
            Npc.currTime--;
            Player.currTime--;
            god.BroadcastMessage("StepBack");
            god.BroadcastMessage("BoothStepBack");
            return true;
        }
        return false;
    }

    /// <summary>
    /// The current time step
    /// </summary>
    /// <returns>Returns current time step</returns>
    public int GetCurrentTimeStep()
    {
        return currentTimeStep;
    }

    public void PlayMusic(bool isMoving)
    {
        if (standingMusic != null && walkingMusic != null)
        {
            standingMusic.volume = isMoving ? 0 : 0.25f;
            walkingMusic.volume = isMoving ? 0.25f : 0;
        }
    }

    /// <summary>
    /// Fast forwards the game to the end to show the outcome of the undirected contagion.
    /// Also determines the total number of healthy people at the end of the game and
    /// stores this number to be displayed on the victory screen.
    /// </summary>
    public void GoToEnd()
    {
        // The booths' Invoked calculation would come after the scene load, so the current turn's
        // infection, if still pending, and each skipped turn's are worked out here.
        god.BroadcastMessage("CalcInfection");
        for (int i = currentTimeStep; i < numberOfTurns - 1; i++)
        {
            stepForward();
            god.BroadcastMessage("CalcInfection");
        }
        // Counts the Npcs healthy on the final turn; with 50 turns that is Infected[49].
        int notSick = npcs.FindAll(s => s.Infected[numberOfTurns-1] == false).Count;
        im.UpdateScore(notSick);
        // Scene 2 is the win screen, which reads the score from ImortalStorage.
        SceneManager.LoadScene(2);
    }
}
