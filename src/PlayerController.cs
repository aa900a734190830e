/*
 * Reads mouse and keyboard input each frame to pan the camera by dragging, zoom it with the scroll
 * wheel, optionally follow a target, and turn clicks into actions. A click on an Npc opens its
 * bio. A click on a movement arrow advances the shared turn through GameManager and walks the
 * player to that arrow's booth. Reverting steps the turn back and walks the player to the booth
 * stored for the earlier turn. InitPlayerCharacter must run before the spawned player's Start,
 * because it creates the path array that Player fills.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    // Variables
    [Header("Game manager")]
    public GameManager gm;

    [Header("Camera pan")]
    public Camera mainCamera;

    [Header("Camera focus")]
    public bool isFocused = false;
    public GameObject focusTarget;
    public Vector2 focusCenter;


    [Header("Camera zoom")]
    public float minZoom;
    public float maxZoom;
    public float speed;

    private float cZoom;
    private Vector3 firstPose;

    [Header("Player and Movement")]
    public GameObject player;
    public GameObject moveableBoothIndicator;
    public BioBubble biobubble;

    [Header("Controls")]
    public string mouseClickButton;
    public string returnToFocusButton;

    Player playerScript;

    bool dragging = false;

    public float panspeed = 4.0f;
    public float screenEdge = 0.95f;   // 0.95 == we start panning when mouse is at 95% of the screen

    // Use this for initialization
    void Start()
    {
        // Starting from the camera's own size keeps the first scroll from jumping.
        cZoom = mainCamera.orthographicSize;
    }


    // Update is called once per frame
    void Update()
    {
        CameraClickAndDrag();

        // Clicks and reverts are ignored while the player is still walking.
        if (!dragging && !playerScript.isMoving)
        {
            ClickOnElement();

            // Give player a test time control to revert, should He/She need it
            if (Input.GetButtonDown("Jump"))
            {
                RevertCharacter();
            }
        }

        // Update camera view if focused
        if (isFocused)
        {
            CameraFocus();
        }
    }

    public void InitPlayerCharacter(GameObject player)
    {
        this.player = player;
        playerScript = player.GetComponent<Player>();
        playerScript.firstBooth = gm.entrance;
        // Player.Start writes index 0 of this array, so it is created here, straight after
        // GameManager spawns the player.
        playerScript._path = new Booth[gm.numberOfTurns];
    }

    // Camera movement when clicking and dragging
    private void CameraClickAndDrag()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstPose = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 secondPose = mainCamera.ScreenToWorldPoint(Input.mousePosition);

            // Moving the camera by the old point minus the new one keeps the grabbed world point
            // under the cursor; firstPose is then re-read from the moved camera.
            mainCamera.transform.position += firstPose - secondPose;
            firstPose = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }

        // Set clamped zoom via scrolling
        cZoom += -Input.GetAxis("Mouse ScrollWheel") * speed;
        // Scrolling up makes cZoom smaller, which zooms in: a size of 10, a speed of 5 and a 0.1
        // scroll give 9.5, kept between minZoom and maxZoom.
        cZoom = Mathf.Clamp(cZoom, minZoom, maxZoom);
        mainCamera.orthographicSize = cZoom;
    }

    private void CameraFocus()
    {
        // The camera's height stays fixed; focusCenter's x offsets world x, and its y offsets
        // world z.
        Vector3 targetPosition = new Vector3(focusTarget.transform.position.x + focusCenter.x, mainCamera.gameObject.transform.position.y, focusTarget.transform.position.z + focusCenter.y);
        mainCamera.gameObject.transform.position = targetPosition;
    }

    // Play and rewind controls

    private void ClickOnElement()
    {
        // Raycast
        // Check if a npc is clicked and show the bio if it is
        if (Input.GetButtonDown(mouseClickButton))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                Npc npcScr = hit.transform.gameObject.GetComponent<Npc>();
                Booth boothScr = hit.transform.gameObject.GetComponent<Booth>();
                // An arrow click only counts when the hit object is neither an Npc nor a Booth.
                if (npcScr != null || boothScr != null)
                {
                } 
                else if (hit.transform.gameObject.GetComponent<ArrowBoothHolder>() != null)
                {
                    MoveCharacter(hit.transform.gameObject.GetComponent<ArrowBoothHolder>().representing);
                }
                if (npcScr != null)
                {
                    biobubble.ShowBio(npcScr);
                }
                Debug.Log(hit.transform.gameObject);
            }
        }
        if (Input.GetButtonDown(returnToFocusButton) && focusTarget != null)
        {
            // Once this is set, Update moves the camera to focusTarget each frame.
            isFocused = true;
        }
    }

    private void MoveCharacter(Booth newBooth)
    {
        // stepForward returns false on the last turn, so the player cannot move past it.
        if (gm.stepForward())
        {
            playerScript.move(newBooth);
        }
    }
    public void RevertCharacter()
    {
        if (gm.stepBack())
        {
            // After stepBack lowers Player.currTime, the player walks back to the booth recorded
            // for that earlier turn. GameUI also calls this when its clock goes back, and the Jump
            // key triggers it.
            playerScript.move(playerScript._path[Player.currTime]);
        }
    }
}
