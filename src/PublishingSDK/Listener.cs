/*
 * Bridges callbacks from the native PublishingSDK library into managed code. RegisterCallbacks
 * hands one static delegate per event to the native setters. When native code fires one, the
 * matching static method only enqueues a closure on Dispatcher, and the closure runs later when
 * Dispatcher.Update drains the queue. Each closure looks up the listener given to SetListener at
 * that moment, converts raw ints to the SDK enums and forwards the call. AdReward and
 * ReceivedAdAvailableStatus also route by location string into game objects, granting rewards or
 * marking reward buttons ready.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using AOT;

namespace PublishingSDK
{
	/// <summary>
	/// All state is static, so one listener serves the whole process, and a second SetListener call
	/// replaces the first.
	/// </summary>
	internal class Listener
	{
		
		/// <summary>
		/// Read when each queued closure runs, not when the native callback fires. A listener set
		/// after an event arrives but before the queue is drained still receives that event. While
		/// the listener is null every event is dropped, including the game-side reward handling in
		/// AdReward.
		/// </summary>
		private static IPublishingListener s_listener = null;
		
		// callbacks with interop
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_SDKReady")]
		private static extern void PublishingSDK_Unity_Set_Callback_SDKReady(PublishingSDK_Unity_Callback_void callback);
		
		/// <summary>
		/// Each import names a native setter that stores one callback; the delegate type passed
		/// must match the native signature parameter for parameter.
		/// </summary>
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_AdWillDisplay")]
		private static extern void PublishingSDK_Unity_Set_Callback_AdWillDisplay(PublishingSDK_Unity_Callback_string_int callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_AdWillNotDisplay")]
		private static extern void PublishingSDK_Unity_Set_Callback_AdWillNotDisplay(PublishingSDK_Unity_Callback_string_int_int callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_AdWasClosed")]
		private static extern void PublishingSDK_Unity_Set_Callback_AdWasClosed(PublishingSDK_Unity_Callback_string_int callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_AdReward")]
		private static extern void PublishingSDK_Unity_Set_Callback_AdReward(PublishingSDK_Unity_Callback_string callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_BannerWillExpand")]
		private static extern void PublishingSDK_Unity_Set_Callback_BannerWillExpand(PublishingSDK_Unity_Callback_void callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_BannerWasMinimized")]
		private static extern void PublishingSDK_Unity_Set_Callback_BannerWasMinimized(PublishingSDK_Unity_Callback_void callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus")]
		private static extern void PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus(PublishingSDK_Unity_Callback_string_int callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged")]
		private static extern void PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged(PublishingSDK_Unity_Callback_int callback);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Set_Callback_OnError")]
		private static extern void PublishingSDK_Unity_Set_Callback_OnError(PublishingSDK_Unity_Callback_int_string callback);
		
		/// <summary>
		/// Managed shapes of the native callbacks, named by their parameter types in order; for
		/// example, string_int_int carries location, reason and ad type.
		/// </summary>
		private delegate void PublishingSDK_Unity_Callback_void();
		private delegate void PublishingSDK_Unity_Callback_int(int p0);
		private delegate void PublishingSDK_Unity_Callback_string(string p0);
		private delegate void PublishingSDK_Unity_Callback_string_int(string p0, int p1);
		private delegate void PublishingSDK_Unity_Callback_string_int_int(string p0, int p1, int p2);
		private delegate void PublishingSDK_Unity_Callback_int_string(int p0, string p1);

		// the native library keeps these, so they must outlive RegisterCallbacks
		private static PublishingSDK_Unity_Callback_void s_sdkReady = SDKReady, s_bannerWillExpand = BannerWillExpand, s_bannerWasMinimized = BannerWasMinimized;
		/// <summary>
		/// Built once from the static methods below; RegisterCallbacks passes these fields rather
		/// than creating new delegates.
		/// </summary>
		private static PublishingSDK_Unity_Callback_string_int s_adWillDisplay = AdWillDisplay, s_adWasClosed = AdWasClosed, s_receivedAdAvailableStatus = ReceivedAdAvailableStatus;
		private static PublishingSDK_Unity_Callback_string_int_int s_adWillNotDisplay = AdWillNotDisplay;
		private static PublishingSDK_Unity_Callback_string s_adReward = AdReward;
		private static PublishingSDK_Unity_Callback_int s_moreFreeGamesStatusChanged = MoreFreeGamesStatusChanged;
		private static PublishingSDK_Unity_Callback_int_string s_onError = OnError;
		
		// callbacks
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_void))]
		private static void SDKReady()
		{
			// The call is deferred through the queue instead of being made here, so the listener
			// runs on whichever thread calls Dispatcher.Update.
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.SDKReady();
			});
		}
		
		// AD
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_string_int))]
		private static void AdWillDisplay(string location, int adType)
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				// Raw ints are cast straight to the enums with no range check; a value outside
				// AdType passes through as an unnamed enum value.
				s_listener.AdWillDisplay(location, (AdType)adType);
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_string_int_int))]
		private static void AdWillNotDisplay(string location, int reason, int adType)
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.AdWillNotDisplay(location, (AdNotDisplayReason)reason, (AdType)adType);
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_string_int))]
		private static void AdWasClosed(string location, int adType)
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.AdWasClosed(location, (AdType)adType);
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_string))]
		private static void AdReward(string location)
		{
			// The listener is called first, then the game reward, and the location string picks
			// the action. For example, out_of_coins_video adds 20 coins through Preloader and then
			// notifies the out-of-coins panel, while an unlisted location gets only the listener
			// call. Each branch needs its singleton instance to exist when the queue drains.
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.AdReward(location);

                // OUT OF COINS VIDEO
                if(location == "out_of_coins_video") {
                    Preloader.instance.Give20Coins();
                    OutOfCoinsPanelScript.instance.OutOfCoinsReward();
                }
                else if(location == "new_spin_gacha") {
                    CurrencyManager.instance.respinGatcha();
                }
                else if(location == "free_supercube") {
                    CurrencyManager.instance.GetSuperReward();
                }
                else if(location == "double_free_coins") {
                    CurrencyManager.instance.GetCoinReward();
                }
                else if(location == "double_coins_won") {
                    CurrencyManager.instance.DoubleWinnings();
                }
                else if(location == "reduce_coins_lost") {
                    CurrencyManager.instance.ReduceLosses();
                }
			});
		}
		
		// PRIVATE BANNER
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_void))]
		private static void BannerWillExpand()
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.BannerWillExpand();
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_void))]
		private static void BannerWasMinimized()
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.BannerWasMinimized();
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_string_int))]
		private static void ReceivedAdAvailableStatus(string location, int status)
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.ReceivedAdAvailableStatus(location, (AdAvailableStatus)status);
				// Compares the raw int against AVAILABLE; any other status leaves every reward
				// button unchanged. When a location is available, gacha, supercube, free coins and
				// out-of-coins each enable their button, while double_coins_won and
				// reduce_coins_lost do nothing here.
				if (status == (int) AdAvailableStatus.AVAILABLE){
                    if(location == "new_spin_gacha") {
                        GatchaScript.instance.RewardedVideoReady();
                    }
                    else if(location == "free_supercube") {
                        Preloader.instance.unlockSuperBool();
                    }
                    else if(location == "double_free_coins") {
                        Preloader.instance.unlockCoinsBool();
                    }
                    else if(location == "double_coins_won") {

                    }
                    else if(location == "reduce_coins_lost") {

                    }
                    else if(location == "out_of_coins_video") {
                        OutOfCoinsPanelScript.instance.rewardedVideoAvailable = true;
                    }
                }
                else {
                    // Botão não disponível ainda.
                }
			});
		}
		
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_int))]
		private static void MoreFreeGamesStatusChanged(int status)
		{
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.MoreFreeGamesStatusChanged((MoreFreeGamesStatus)status);
			});
		}
		
		[MonoPInvokeCallback(typeof(PublishingSDK_Unity_Callback_int_string))]
		internal static void OnError(int errorCode, string errorMessage)
		{
			// Unlike the other callbacks this one is internal, so code elsewhere in the assembly
			// can also call it and reach the listener through the same queue.
			Dispatcher.Enqueue(() =>
 			{
				if(s_listener == null) 
				{ 
					return; 
				}
				s_listener.OnError((SDKErrorCode)errorCode, errorMessage);
			});
		}
		
		// Register callbacks from c++
		internal static void RegisterCallbacks()
		{
			// Until this runs, native events have no managed target; calling it again registers
			// the same delegate instances again.
			PublishingSDK_Unity_Set_Callback_SDKReady(s_sdkReady);
			PublishingSDK_Unity_Set_Callback_AdWillDisplay(s_adWillDisplay);
			PublishingSDK_Unity_Set_Callback_AdWillNotDisplay(s_adWillNotDisplay);
			PublishingSDK_Unity_Set_Callback_AdWasClosed(s_adWasClosed);
			PublishingSDK_Unity_Set_Callback_AdReward(s_adReward);
			PublishingSDK_Unity_Set_Callback_BannerWillExpand(s_bannerWillExpand);
			PublishingSDK_Unity_Set_Callback_BannerWasMinimized(s_bannerWasMinimized);
			PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus(s_receivedAdAvailableStatus);
			PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged(s_moreFreeGamesStatusChanged);
			PublishingSDK_Unity_Set_Callback_OnError(s_onError);
		}

        // Set your listener class
        internal static void SetListener(IPublishingListener listener)
		{
			// Replaces any earlier listener; setting null stops delivery of all queued and future
			// events.
			s_listener = listener;
		}
	}
}
