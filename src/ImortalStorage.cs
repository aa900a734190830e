using UnityEngine;

/// <summary>
/// Lives across scene loads to carry the score to the win screen.
/// </summary>
public class ImortalStorage : MonoBehaviour
{
    public int score;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Kill()
    {
        Destroy(gameObject);
    }
    void Awake()
    {
        // Keeps this object when GameManager loads the win scene.
        DontDestroyOnLoad(this);
    }

    public void UpdateScore(int sc) 
    { 
        score = sc;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
