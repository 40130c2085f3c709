/* Stand-in for the native publishing SDK (ad library): ready at the first update after its start, every ad available, nothing shown. */
#include <stdio.h>

typedef void (*Callback_void)(void);
typedef void (*Callback_int)(int);
typedef void (*Callback_string)(const char *);
typedef void (*Callback_string_int)(const char *, int);
typedef void (*Callback_string_int_int)(const char *, int, int);
typedef void (*Callback_int_string)(int, const char *);

enum { SDK_NOT_READY = 1 };
enum { INTERSTITIAL = 1, INCENTIVIZED = 2 };
enum { AD_AVAILABLE = 2 };
enum { MORE_FREE_GAMES_AVAILABLE = 1 };

static Callback_void sdk_ready;
static Callback_string_int ad_will_display;
static Callback_string_int ad_was_closed;
static Callback_string ad_reward;
static Callback_string_int received_ad_available_status;
static Callback_int more_free_games_status_changed;
static Callback_int_string on_error;

static int started;
static int ready;

void PublishingSDK_Unity_Set_Callback_SDKReady(Callback_void callback) { sdk_ready = callback; }
void PublishingSDK_Unity_Set_Callback_AdWillDisplay(Callback_string_int callback) { ad_will_display = callback; }
void PublishingSDK_Unity_Set_Callback_AdWillNotDisplay(Callback_string_int_int callback) { }
void PublishingSDK_Unity_Set_Callback_AdWasClosed(Callback_string_int callback) { ad_was_closed = callback; }
void PublishingSDK_Unity_Set_Callback_AdReward(Callback_string callback) { ad_reward = callback; }
void PublishingSDK_Unity_Set_Callback_BannerWillExpand(Callback_void callback) { }
void PublishingSDK_Unity_Set_Callback_BannerWasMinimized(Callback_void callback) { }
void PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus(Callback_string_int callback) { received_ad_available_status = callback; }
void PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged(Callback_int callback) { more_free_games_status_changed = callback; }
void PublishingSDK_Unity_Set_Callback_OnError(Callback_int_string callback) { on_error = callback; }

static void print_line(const char *text, const char *location)
{
	printf("PublishingSDK: %s%s%s\n", text, location ? " " : "", location ? location : "");
	fflush(stdout);
}

/* A request made before the SDK is ready answers SDK_NOT_READY. */
static int is_ready(void)
{
	if (!ready)
		on_error(SDK_NOT_READY, "SDK not ready");
	return ready;
}

void PublishingSDK_Unity_Start(const char *app_id, const char *version, int language, int flag)
{
	started = 1;
	ready = 0;
}

void PublishingSDK_Unity_Update(void)
{
	if (started && !ready) {
		ready = 1;
		sdk_ready();
	}
}

void PublishingSDK_Unity_Pause(void) { print_line("pause", NULL); }
void PublishingSDK_Unity_Resume(void) { print_line("resume", NULL); }
void PublishingSDK_Unity_Close(void) { print_line("close", NULL); }

void PublishingSDK_Unity_ShowBanner(const char *location, int x, int y, int align) { print_line("show banner", location); }
void PublishingSDK_Unity_HideBanner(void) { print_line("hide banner", NULL); }

void PublishingSDK_Unity_ShowInterstitial(const char *location)
{
	if (!is_ready())
		return;
	print_line("interstitial", location);
	ad_will_display(location, INTERSTITIAL);
	ad_was_closed(location, INTERSTITIAL);
}

void PublishingSDK_Unity_ShowIncentivizedAd(const char *location)
{
	if (!is_ready())
		return;
	print_line("rewarded video", location);
	ad_will_display(location, INCENTIVIZED);
	ad_reward(location);
	ad_was_closed(location, INCENTIVIZED);
}

void PublishingSDK_Unity_CheckIncentivizedAdAvailable(const char *location)
{
	if (is_ready())
		received_ad_available_status(location, AD_AVAILABLE);
}

void PublishingSDK_Unity_ShowMoreFreeGames(void)
{
	if (!is_ready())
		return;
	print_line("more free games", NULL);
	more_free_games_status_changed(MORE_FREE_GAMES_AVAILABLE);
}
