using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinController : MonoBehaviour
{
    ImortalStorage im;
    public Text scoreText;
    // Start is called before the first frame update
    void Start()
    {
        im = GameObject.FindGameObjectWithTag("Imortal").GetComponent<ImortalStorage>();
        string sc = im.score.ToString();
        scoreText.text = "You Saved " + sc;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnResetButtonClick()
    {
        // Destroyed before going back to the intro so a new run starts with a fresh store.
        im.Kill();
        SceneManager.LoadScene(0);
    }
}
