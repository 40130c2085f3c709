/*
 * Acts as the publishing SDK's listener for readiness, ad display and reward, banner,
 * ad-availability, error and more-free-games events. Every callback body is empty, so these events
 * are received and ignored.
 */
using UnityEngine;
using PublishingSDK;

public class CyveTraSDK : MonoBehaviour, IPublishingListener {

	public static CyveTraSDK instance;

	public PublishingSDK.PublishingSDK sdk;

	public void SDKReady ()
	{
	}
	
	public void AdWillDisplay (string location, AdType adType) {
	}
	
	public void AdWillNotDisplay (string location, AdNotDisplayReason reason, AdType adType) {
	}
	
	public void AdWasClosed (string location, AdType adType) {
	}
	public void AdReward (string location) {
	}
	
	public void BannerWillExpand () {
	}
	
	public void BannerWasMinimized () {
	}
	
	public void ReceivedAdAvailableStatus (string location, AdAvailableStatus status) {
	}
	
	public void OnError (SDKErrorCode errorCode, string errorMessage) {
	}
	
	public void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status) {
	}


	
}
