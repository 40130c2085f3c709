/*
 * Loads the saved cube count into the slider, shows its value in the child text, and saves it as
 * an integer before loading the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetNumCubesScript : MonoBehaviour
{
    void Start()
    {
        // Falls back to 10 when nothing is saved.
        GetComponent<Slider>().value = PlayerPrefs.GetInt("numCubes", 10);
    }

    public void UpdateText()
    {
        GetComponentInChildren<Text>().text = GetComponent<Slider>().value.ToString();
    }

    public void Play()
    {
        AudioManager.instance.PlayUIBackForward(1);
        PlayerPrefs.SetInt("numCubes", (int)GetComponent<Slider>().value);
        Application.LoadLevel("GameScene");
    }
}
