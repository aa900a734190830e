/*
 * Tags a movement arrow with the booth that a click on it moves the player to.
 */
using UnityEngine;

public class ArrowBoothHolder : MonoBehaviour
{
    public Booth representing;
}
