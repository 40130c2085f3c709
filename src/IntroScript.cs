/*
 * Lets the player skip the intro with Escape. It then sends them to the main menu or, if the saved
 * PlayedTutorial flag is not set, into the tutorial and game.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // GetKey stays true while the key is held, so this can fire on many frames. While a
        // TutorialScript with firstTime set exists, Escape is ignored; without one, it always
        // proceeds.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (TutorialScript.instance != null)
            {
                if (!TutorialScript.instance.firstTime)
                {
                    GoToMainMenu();
                }
            }
            else
            {
                GoToMainMenu();
            }
        }
    }

    void PlayIntroMusic()
    {


    }

    public void GoToMainMenu()
    {

        // A missing PlayedTutorial key counts as false. In that case GoToTutorial and then
        // GoToGame are both requested, in that order.
        if (!PlayerPrefsX.GetBool("PlayedTutorial", false))
        {
            SceneLoader.instance.GoToTutorial();
            SceneLoader.instance.GoToGame();
        }
        else
        {
            SceneLoader.instance.GoToMainMenu();
        }
    }
}
