using UnityEngine;

public class GameScenePanelManager : MonoBehaviour
{
    public GameObject GamePanel;
    public GameObject PausePanel;
    public GameObject VsPanel;
    public GameObject ExitPanel;
    public GameObject EndGamePanel;

    public static GameScenePanelManager instance;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
