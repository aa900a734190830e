/*
 * Shows and hides the on-screen bio panel for a clicked Npc. It fills in the name, bio text,
 * portrait and a sickness overlay, using that Npc's state on the current turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class BioBubble : MonoBehaviour
{
    GameObject bioBubble;
    // Start is called before the first frame update
    void Start()
    {
        bioBubble = GameObject.Find("BioBubble");
        // The panel starts hidden; PlayerController calls ShowBio when an Npc is clicked.
        SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowBio(Npc npc)
    {
        // The panel is activated first because GameObject.Find only finds active objects, so the
        // child lookups below need it shown.
        SetActive(true);
        Text text = GameObject.Find("BioText").GetComponent<Text>();
        text.text = npc.Bio;

        Image sickOverlayImage = GameObject.Find("SickOverlayImage").GetComponent<Image>();
        // Only the alpha changes: 0.5 when the Npc is infected on the current turn, otherwise 0,
        // which hides the overlay.
        sickOverlayImage.color = new Color(sickOverlayImage.color.r, sickOverlayImage.color.g, sickOverlayImage.color.b, npc.CurrentlyInfected? 0.5f:0);

        Text name = GameObject.Find("NameText").GetComponent<Text>();
        name.text = npc.Name;

        Image image = GameObject.Find("ProfileImage").GetComponent<Image>();
        image.sprite = npc.Image;
    }

    public void SetActive(bool active)
    {
        bioBubble.SetActive(active);
    }

    public void HideBio()
    {
        SetActive(false);
    }
}
