namespace PublishingSDK
{
	public enum SDKErrorCode
	{
		ERROR_LOADING_NATIVE_LIBRARY = 0,
		SDK_NOT_READY                = 1,
		INVALID_PARAMETERS           = 2,
		SDK_IS_CLOSED                = 3
	};

	public enum AdAlign
	{
		TOP_LEFT      = 0,
		TOP_CENTER    = 1,
		TOP_RIGHT     = 2,
		MIDDLE_LEFT   = 3,
		CENTER        = 4,
		MIDDLE_RIGHT  = 5,
		BOTTOM_LEFT   = 6,
		BOTTOM_CENTER = 7,
		BOTTOM_RIGHT  = 8
	};

	public enum AdAvailableStatus
	{
		NOT_AVAILABLE = 0,
		CAPPING_REACHED,
		AVAILABLE
	}
	
	public enum AdNotDisplayReason
	{
		INVALID_SERVER_RESPONSE = 0,
		NETWORK_ERROR           = 1,
		NO_AD_AVAILABLE         = 2,
		ALREADY_SHOWING         = 3,
		CANCELLED               = 4
	};

	public enum AdType
	{
		BANNER        = 0,
		INTERSTITIAL  = 1,
		INCENTIVIZED  = 2
	};


	public enum MoreFreeGamesStatus
	{
		NOT_AVAILABLE             = 0,
		AVAILABLE                 = 1,
		AVAILABLE_WITH_NEW_GAMES  = 2
	}
	
	public enum GameLanguage
	{
		ENGLISH             = 0,
		FRENCH              = 1,
		GERMAN              = 2,
		ITALIAN             = 3,
		SPANISH             = 4,
		PORTUGUESE          = 5,
		JAPANESE            = 6,
		KOREAN              = 7,
		RUSSIAN             = 8,
		TURKISH             = 9,
		ARABIC              = 10,
		CHINESE_TRADITIONAL = 11,
		CHINESE_SIMPLIFIED  = 12,
		THAI                = 13,
		INDONESIAN          = 14
	};

	public interface IPublishingListener
	{
		void SDKReady();
		
		/**
		 * Called when an ad is about to be shown.
		 * By default, the SDK will pause the audio.
		 */
		void AdWillDisplay(string location, AdType adType);
		
		/**
		 * Called when an ad is not shown for some reason.
		 * This function is called in place of AdWillDisplay.
		 * By default, the SDK will resume the audio.
		 */
		void AdWillNotDisplay(string location, AdNotDisplayReason reason, AdType adType);
		
		/**
		 * Called when an ad (and the ad details if applicable) is closed
		 * by the player.
		 */
		void AdWasClosed(string location, AdType adType);
		
		
		/**
		 * Called when an INCENTIVIZED ad is successfully completed.
		 * Based on the reason, the reward can be granted or disregarded.
		 */
		void AdReward(string location);
		
		
		/**
		 * Called before a BANNER ad expands in fullscreen.
		 */
		void BannerWillExpand();
		
		/**
		 * Called after a BANNER ad gets minimized again.
		 */
		void BannerWasMinimized();
		
		
		/**
		 * Called after checking the ad availability for a given location.
		 * @param location    the placement name
		 * @param status  NOT_AVAILABLE when no ad to show
		 *                CAPPING_REACHED when there would be an ad but the capping is reached.
		 *                AVAILABLE if an ad is available
		 */
		void ReceivedAdAvailableStatus(string location, AdAvailableStatus status);
		
		
		/**
		 * Called when the status of the More Free Games has changed
		 * @param status NOT_AVAILABLE no game to show
		 *               AVAILABLE No new game
		 *               AVAILABLE_WITH_NEW_GAMES If some new games are available
		 */
		void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status);
	
		
		/**
		 * Called if an error occured.
		 * @param errorCode    An identifier for the error
		 * @param errorMessage A message/diagnostic from the sdk
		 */
		void OnError(SDKErrorCode errorCode, string errorMessage);
	}
}
