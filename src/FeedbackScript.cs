/*
 * Spawns the floating "+score" texts after a split and tints them by combo level. It also counts
 * the player's splits. Each text rises under its spawn point while fading, and is destroyed when
 * its fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FeedbackScript : MonoBehaviour {

	public static FeedbackScript instance;
	public GameObject playerTextPrefab;
	public GameObject opponentTextPrefab;
	public GameObject[] randomPopUp;

	public Transform playerFeedbackSpawn;
	public Transform opponentFeedbackSpawn;


	void Awake(){
		instance = this;
	}

	public void SpawnFeedbackText (int player, int score, int combo) {
		if (player == 0) {
			// Passing false keeps the prefab's local layout relative to the spawn point.
			GameObject Go = Instantiate (playerTextPrefab, playerFeedbackSpawn, false);
			Go.GetComponentInChildren<Text> ().text = "+" + score;
			Go.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
			// The 1.5 second fade ends before the 2 second rise, so the object is destroyed
			// mid-move.
			Go.GetComponentInChildren<Text> ().DOFade (0, 1.5f).OnComplete (() => {
				Destroy (Go);
			});

			// A combo of 0, or a negative one, keeps the prefab colour.
			if (combo == 0) {
				//default color
			} else if (combo == 1) {
				//orange color
				Go.GetComponentInChildren<Text> ().color = new Color32(249,178,88,255);

				// Only the player side shows a random pop-up, so randomPopUp needs at least one
				// entry whenever combo is 1 or more.
				GameObject message = Instantiate (randomPopUp [Random.Range (0, randomPopUp.Length)], gameObject.transform, false);
				message.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
				message.GetComponent<Image> ().DOFade (0, 3).OnComplete (() => {
					Destroy (message);
				});
			} else if (combo == 2) {
				Go.GetComponentInChildren<Text> ().color = new Color32(253,154,155,255);

				GameObject message = Instantiate (randomPopUp [Random.Range (0, randomPopUp.Length)], gameObject.transform, false);
				message.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
				message.GetComponent<Image> ().DOFade (0, 3).OnComplete (() => {
					Destroy (message);
				});
			} else if (combo >= 3) {
				//pink color
				Go.GetComponentInChildren<Text> ().color = new Color32(226,97,116,255);

				GameObject message = Instantiate (randomPopUp [Random.Range (0, randomPopUp.Length)], gameObject.transform, false);
				message.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
				message.GetComponent<Image> ().DOFade (0, 3).OnComplete (() => {
					Destroy (message);
				});
			}

			// Only player scores feed the lifetime and per-game split totals.
			CurrencyManager.instance.AddSplits (score);
			GameManager.instance.AddSplitsThisGame (score);

		} else {
			GameObject Go = Instantiate (opponentTextPrefab, opponentFeedbackSpawn, false);
			Go.GetComponentInChildren<Text> ().text = "+" + score;
			Go.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
			Go.GetComponentInChildren<Text> ().DOFade (0, 1.5f).OnComplete (() => {
				Destroy (Go);
			});

			if (combo == 0) {
				//default color
			} else if (combo == 1) {
				//orange color
				Go.GetComponentInChildren<Text> ().color = new Color32(249,178,88,255);
			} else if (combo == 2) {
				Go.GetComponentInChildren<Text> ().color = new Color32(253,154,155,255);
			} else if (combo >= 3) {
				//pink color
				Go.GetComponentInChildren<Text> ().color = new Color32(226,97,116,255);
			}
		}
	}
}
