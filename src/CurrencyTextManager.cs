/*
 * Keeps the on-screen coin and super-cube counters in step with CurrencyManager whenever
 * UpdateText is called. It also flashes the coin text red and briefly shows a "+amount" reward
 * label. Awake caches both labels and publishes the static instance that other scripts call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CurrencyTextManager : MonoBehaviour {

	Text currencyText;
	Text superText;

	public static CurrencyTextManager instance;
	public GameObject rewardText;

	void Awake(){
		// The child order is fixed: index 3 holds the coin label and index 1 the super label, so
		// reordering these children breaks both lookups.
		currencyText = transform.GetChild (3).GetComponentInChildren<Text> ();
		superText = transform.GetChild (1).GetComponentInChildren<Text> ();

		instance = this;
	}

	public void UpdateText(){
		// Clamped to 0..99999 and padded to five digits, e.g. 42 shows "00042".
		currencyText.text = Mathf.Clamp (CurrencyManager.instance.GetNumCoins (), 0, 99999).ToString("00000");
		// Clamped to one digit, so 12 shows "9".
		superText.text = Mathf.Clamp (CurrencyManager.instance.GetSuperNum (), 0, 9).ToString("0");
	}

	public void FlashRed(){
		currencyText.DOColor (ColorConverter.RGBToFloat (223, 98, 117), 0.3f).OnComplete (() => {
			currencyText.DOColor(Color.white, 0.3f);
		});
	}

	public void ShowRewardText(int amount){
		if (rewardText != null) {

			rewardText.gameObject.SetActive (true);
			rewardText.GetComponent<Text> ().text = "+" + amount.ToString();

			// Stopping the running fade lets a new reward restart the 2 second hold.
			StopAllCoroutines ();
			StartCoroutine (RewardTextFade());
		}

	}

	IEnumerator RewardTextFade(){
		rewardText.GetComponent<Text> ().DOFade (1, 1);
		yield return new WaitForSeconds (2);
		rewardText.GetComponent<Text> ().DOFade (0, 1f).OnComplete (()=>{
			rewardText.gameObject.SetActive(false);
		});
	}
}
