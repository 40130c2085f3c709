/*
 * Runs one reward panel. WatchVideo plays the rewarded video at adLocation only when
 * rewardVideoReady is true and otherwise shows the network warning. SuperReward and
 * CollectDoubleCoins pay out after a UI sound.
 */
using UnityEngine;

public class RewardUnlockScript : MonoBehaviour {

	public bool rewardVideoReady;

	public string adLocation;
	public int freeCoins;

	public void WatchVideo(){
		if (rewardVideoReady) {
			Preloader.instance.ShowRewardedVideo (adLocation);
		} else
			Preloader.instance.NoNetworkWarning ();
	}

	public void SuperReward(){
		AudioManager.instance.PlayUIBackForward (1);
		CurrencyManager.instance.AddRemoveSuper (1);
	}

	public void CollectDoubleCoins(){
		AudioManager.instance.PlayUIBackForward (1);
		// With freeCoins at 25, both this line and the next use 50.
		CurrencyManager.instance.AddRemoveCurrency (freeCoins * 2);
		CurrencyTextManager.instance.ShowRewardText (freeCoins * 2);
	}
}
