/*
 * Shows a floating "+amount" text at a player's spawn point. The text rises 100 units over 2
 * seconds, fades over 1.5 seconds, and is destroyed when the fade ends, before the rise finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardFeedback : MonoBehaviour {

	public static RewardFeedback instance;
	public GameObject rewardTextPrefab;

	public Transform[] rewardFeedbackSpawns;

	void Awake(){
		instance = this;
	}

	public void SpawnRewardFeedback (int player, int amount) {
		// player indexes rewardFeedbackSpawns, and false keeps the prefab's local position
		// relative to that spawn.
		GameObject Go = Instantiate (rewardTextPrefab, rewardFeedbackSpawns [player], false);
		Go.GetComponentInChildren<Text> ().text = "+" + amount;
		Go.GetComponent<RectTransform> ().DOAnchorPosY (100, 2);
		Go.GetComponentInChildren<Text> ().DOFade (0, 1.5f).OnComplete (() => {
			Destroy (Go);
		});
	}
}
