/*
 * Moves the player character between booths, one booth per turn. The chosen booth is recorded in
 * _path at the shared turn, so stepping back can return to it. After each move it rebuilds
 * clickable arrows over the booths next to the current one, and PlayerController turns arrow
 * clicks and reverts into move calls. It also holds the limited vaccine and flag counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// PlayerController.InitPlayerCharacter sizes this to numberOfTurns right after the player is
    /// spawned, before Start writes index 0.
    /// </summary>
    public Booth[] _path;
    private Vector3[] _locInNode;
    public static int currTime;
    public Booth firstBooth;
    public bool isMoving = false;

    private Animator _animator;

    public GameObject movementArrowPrefab;
    List<GameObject> arrows = new List<GameObject>();

    private int _vaccineCount = 1;
    private int _flagCount = 3;

    // Start is called before the first frame update
    void Start()
    {
        _animator = gameObject.GetComponent<Animator>();
        _animator.Play("Idle");

        // Tag as player
        gameObject.tag = "Player";

        // Start resets the turn to 0 and places the player on the entrance booth.
        currTime = 0;
        _path[currTime] = firstBooth;
        moved();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void move(Booth newbooth)
    {
        // GameManager has already advanced or rewound currTime, so this records the booth for the
        // new turn.
        _path[currTime] = newbooth;
        StartCoroutine(phsyicalMovement(newbooth.transform.position + new Vector3(0,1.5f), true));
        moved();
    }

    public bool IsMoving
    {
        get { return isMoving; }
        set
        {
            // Switches between the walking and standing music through GameManager.PlayMusic.
            isMoving = value;
            GameManager gm = FindObjectOfType<GameManager>();
            gm.PlayMusic(isMoving);
        }
    }

    void moved()
    {
        // Old arrows are destroyed before new ones are made over the current booth's neighbours.
        foreach(GameObject g in arrows)
        {
            Destroy(g);
        }
        foreach(Booth b in _path[currTime].adjacentBooths)
        {
            GameObject newArrow = Instantiate(movementArrowPrefab, b.transform.position, Quaternion.identity);
            arrows.Add(newArrow);
            // Lets PlayerController map a clicked arrow back to its booth.
            newArrow.GetComponent<ArrowBoothHolder>().representing = b;
        }
    }

    public void Vaccinate(Npc target)
    {
        // Vaccinates no one once the single vaccine is used.
        if (_vaccineCount > 0)
        {
            target.ReceiveVaccine();
            _vaccineCount--;
        }
    }

    public bool FlagNPC(Npc target)
    {

        // There are three flags in all; the method returns false once they are spent.
        if(_flagCount > 0)
        {
            target.Flag = true;
            _flagCount--;
            return true;
        }
        return false;
    }

    IEnumerator phsyicalMovement(Vector3 endPos, bool forward)
    {
        IsMoving = true;

        Vector3 startPos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        int numberOfSteps = 240;

        _animator.Play("Walk");


        // rotation.y is the quaternion's y component: 0 when the sprite is unturned and 1 after a
        // half turn about up, so this flips the sprite to face the direction of travel.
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

            // The walk takes 240 frames: at i=120 the player is halfway, and the last frame only
            // reaches 239/240, so the position is snapped to endPos after the loop.
            float increment = (float)i / numberOfSteps;
            gameObject.transform.position = Vector3.Lerp(startPos, endPos, increment);

            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.position = endPos;
        // Clearing IsMoving lets PlayerController accept clicks again and brings back the standing
        // music.
        IsMoving = false;
        _animator.Play("Idle");
        yield break;
    }
}
