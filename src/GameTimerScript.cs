using UnityEngine;

public class GameTimerScript : MonoBehaviour
{
    private float time;
    public bool running;
    public static GameTimerScript instance;

    void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<UnityEngine.UI.Text>().text = time.ToString(string.Empty);
        running = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(running) {
            time += Time.deltaTime;
            GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:0}:{1:00}", Mathf.Floor(time / 60.0f), Mathf.Floor(time % 60.0f));
        }
    }
}
