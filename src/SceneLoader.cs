using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour {

	public static SceneLoader instance;

	bool isLoading;

	void Awake(){
		instance = this;
	}

	public void GoToMainMenu(){
		LoadScene ("MainMenu");
	}

	public void GoToGame(){
		LoadScene ("GameScene");
	}

	public void GoToTutorial(){
		LoadScene ("Tutorial");
	}

	public void GoToShop(){
		LoadScene ("Shop");
	}

	void LoadScene(string sceneName){
		//the first request wins, later ones are ignored until the next scene has its own loader
		if (isLoading)
			return;

		isLoading = true;
		SceneManager.LoadScene (sceneName);
	}
}
