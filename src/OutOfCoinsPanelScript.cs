/*
 * Slides an out-of-coins panel into view and back out, and handles its buttons: leaving returns to
 * the main menu, and a rewarded video is requested from Preloader only when rewardedVideoAvailable
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class OutOfCoinsPanelScript : MonoBehaviour {
	public GameObject comingSoonMessage;

	public bool rewardedVideoAvailable;

	public static OutOfCoinsPanelScript instance;

	void Awake(){
		instance = this;
	}

	void Start(){
		// Duration 0 places the panel at local y 650 at once, where it waits for MoveDown.
		transform.DOLocalMoveY (650, 0);
	}

	public void MoveDown(){
		transform.DOLocalMoveY (0, 0.5f);
	}

	public void Cancel(){
		AudioManager.instance.PlayUIBackForward (0);
		SceneLoader.instance.GoToMainMenu ();
	}

	public void GoHome(){
		AudioManager.instance.PlayUIBackForward (0);
		SceneLoader.instance.GoToMainMenu ();
	}

	public void BuyCoins(){
		AudioManager.instance.PlayUIBackForward (1);

	}

	public void WatchVideo(){
		if (rewardedVideoAvailable) {
			Preloader.instance.ShowRewardedVideo("out_of_coins_video");
		} else
			Preloader.instance.NoNetworkWarning ();
	}

	public void OutOfCoinsReward(){
		AudioManager.instance.PlayUIBackForward (1);
		transform.DOLocalMoveY (650, 0.5f);
	}
}
