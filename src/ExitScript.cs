/*
 * Confirm-exit panel parked offscreen at y 600 until it is moved into view. Ok forfeits the
 * current wager through LoseWager and returns to the menu. Cancel slides the panel away and shows
 * the exit button again.
 */
using UnityEngine;
using DG.Tweening;

public class ExitScript : MonoBehaviour {

	void Start(){
		transform.GetComponent<CanvasGroup> ().alpha = 1;
		transform.DOLocalMoveY (600,0);
	}


	public void Ok(){
		CurrencyManager.instance.LoseWager ();
		AudioManager.instance.PlayUIBackForward (1);
		SceneLoader.instance.GoToMainMenu ();
	}

	public void Cancel(){
		AudioManager.instance.PlayUIBackForward (0);
		transform.DOLocalMoveY (600,0.5f);
		GameManager.instance.exitButton.SetActive (true);
	}
}
