/*
 * Wraps a native library named PublishingSDK through P/Invoke: each public method forwards to one
 * exported entry point, with enums passed as ints. CreateInstance has to come first, because it
 * sets the listener, registers the callbacks and starts the library. After that, Update drives
 * both the native side and Dispatcher each frame.
 */
using System.Runtime.InteropServices;

namespace PublishingSDK
{
	/// <summary>
	/// Holds no fields and calls only static externs, so it makes no difference which instance a
	/// call goes through.
	/// </summary>
	public class PublishingSDK
	{
		// calls with interop
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Start")]
		private static extern void PublishingSDK_Unity_Start(string appId, string version, int language, bool flag);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Update")]
		private static extern void PublishingSDK_Unity_Update();
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Pause")]
		private static extern void PublishingSDK_Unity_Pause();
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Resume")]
		private static extern void PublishingSDK_Unity_Resume();
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_Close")]
		private static extern void PublishingSDK_Unity_Close();
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_ShowBanner")]
		private static extern void PublishingSDK_Unity_ShowBanner(string location, int x, int y, int align);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_HideBanner")]
		private static extern void PublishingSDK_Unity_HideBanner();
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_ShowInterstitial")]
		private static extern void PublishingSDK_Unity_ShowInterstitial(string location);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_ShowIncentivizedAd")]
		private static extern void PublishingSDK_Unity_ShowIncentivizedAd(string location);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_CheckIncentivizedAdAvailable")]
		private static extern void PublishingSDK_Unity_CheckIncentivizedAdAvailable(string location);
		
		[DllImport("PublishingSDK", EntryPoint = "PublishingSDK_Unity_ShowMoreFreeGames")]
		private static extern void PublishingSDK_Unity_ShowMoreFreeGames();
		
		// Create the SDK, hand it your listener class and start the native library
		public static PublishingSDK CreateInstance(string appId, string version, GameLanguage language, bool flag, IPublishingListener listener)
		{
			// The listener is set and its callbacks registered before the native start, so they
			// are in place when the library begins.
			Listener.SetListener(listener);
			Listener.RegisterCallbacks();
			// The language enum is cast to int, so its values must match the numbers the native
			// side expects.
			PublishingSDK_Unity_Start(appId, version, (int)language, flag);
			return new PublishingSDK();
		}
		
		// Call once per frame: the native library updates, then the events it raised are fired
		public void Update()
		{
			PublishingSDK_Unity_Update();
			Dispatcher.Update();
		}
		
		public void Pause()
		{
			PublishingSDK_Unity_Pause();
		}
		
		public void Resume()
		{
			PublishingSDK_Unity_Resume();
		}
		
		public void Close()
		{
			PublishingSDK_Unity_Close();
		}
		
		// AD
		public void ShowBanner(string location, int x, int y, AdAlign align)
		{
			// align is passed as an int, while x and y go through unchanged.
			PublishingSDK_Unity_ShowBanner(location, x, y, (int)align);
		}
		
		public void HideBanner()
		{
			PublishingSDK_Unity_HideBanner();
		}
		
		public void ShowInterstitial(string location)
		{
			PublishingSDK_Unity_ShowInterstitial(location);
		}
		
		public void ShowIncentivizedAd(string location)
		{
			PublishingSDK_Unity_ShowIncentivizedAd(location);
		}
		
		public void CheckIncentivizedAdAvailable(string location)
		{
			// The entry point returns void, so this call gives no availability answer by itself.
			PublishingSDK_Unity_CheckIncentivizedAdAvailable(location);
		}
		
		// MORE FREE GAMES
		public void ShowMoreFreeGames()
		{
			PublishingSDK_Unity_ShowMoreFreeGames();
		}
	}
}
