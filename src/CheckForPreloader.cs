/*
 * Spawns the preloader prefab on Awake unless an object named PreloaderPrefab exists, renaming the
 * copy to drop the "(Clone)" suffix.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckForPreloader : MonoBehaviour {

	public GameObject PreloaderPrefab;

	void Awake ()
	{
		if (!GameObject.Find("PreloaderPrefab")) {

			GameObject preloader = Instantiate(PreloaderPrefab);

			// rename now here
			preloader.gameObject.name = PreloaderPrefab.name;

		}
	}

}
