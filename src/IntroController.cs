using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnStartButtonClick()
    {
        // Scene 1 is the game scene.
        SceneManager.LoadScene(1);
    }
}
