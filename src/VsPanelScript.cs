/*
 * Runs the versus intro before a match. Start parks this panel off-screen and hides the game
 * panel, and SetNameText fills either name. StartVS animates the names in and out, then spawns the
 * game and fades in the game panel. Because the component animates its own transform and
 * CanvasGroup, it must sit on the VS panel itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VsPanelScript : MonoBehaviour {

	public GameObject playerNamePanel;
	public GameObject opponentNamePanel;
	public GameObject gamePanel;

	public static VsPanelScript instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// 0 sets the player's name and 1 the opponent's; any other number is ignored.
	/// </summary>
	public void SetNameText(int playernum, string playerName){
		if(playernum == 0){
			playerNamePanel.GetComponentInChildren<Text>().text = playerName;
		}else if(playernum == 1){
			opponentNamePanel.GetComponentInChildren<Text>().text = playerName;
		}
	}

	void Start(){
		transform.GetComponent<CanvasGroup>().alpha = 1;
		gamePanel.GetComponent<CanvasGroup>().alpha = 0;
		transform.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		playerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-360f,0);
		opponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(360f,0);
	}

	public void StartVS(){
		StartCoroutine(MoveEmIn());
	}

	/// <summary>
	/// The VS sound plays 0.5s after the drop starts, not when it finishes. Spawning waits until
	/// the panel has left, 1+0.5+2+0.5+0.75 = 4.75s after StartVS.
	/// </summary>
	IEnumerator MoveEmIn(){
		yield return new WaitForSeconds(1);
			transform.GetComponent<RectTransform>().DOAnchorPosY(0f,1f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.5f);
		//THE NAME POPUP HERE -------------------------------
		AudioManager.instance.PlayVS(); // <----- Where you want to play this
		playerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-25f,1.5f).SetEase(Ease.OutBack);
		opponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(25f,1.5f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(2f);
		playerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(360f,0.5f).SetEase(Ease.InBack);
		opponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-360f,0.5f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.5f);
		transform.GetComponent<RectTransform>().DOAnchorPosY(550f,0.5f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.75f);
		GameManager.instance.SpawnEverything();
		gamePanel.GetComponent<CanvasGroup>().DOFade(1,0.25f);
	}

	void Update () {
	}
}
