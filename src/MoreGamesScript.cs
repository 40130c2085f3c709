/*
 * Shows or hides the More Games button, sets its sprite from the publishing SDK's availability
 * status, and opens the SDK's more-games screen when pressed. Start sets the first visibility from
 * whether Preloader holds an SDK. Later, the static MoreFreeGamesStatusChanged callback updates
 * visibility and sprite through the singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using PublishingSDK;

/// <summary>
/// Script reponsible for <c>More Games</c> button.
/// </summary>
public class MoreGamesScript : MonoBehaviour
{
    public static MoreGamesScript instance;
    public Button moreGamesButton;
    /// <summary>
    /// Index 0 is the normal sprite and index 1 is shown when new games are available, so two
    /// entries are needed.
    /// </summary>
    public Sprite[] moreSprites;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The button starts visible only when Preloader has an SDK object.
        if (Preloader.instance.sdk != null)
        {
            EnableDisable(1);
        }
        else
        {
            EnableDisable(0);
        }
    }

    /// <summary>
    /// Values other than 0 and 1 leave the sprite unchanged.
    /// </summary>
    void SwapMoreGameSprite(int state)
    {
        switch (state)
        {
            case 0:
                moreGamesButton.image.overrideSprite = moreSprites[0];
                break;
            case 1:
                moreGamesButton.image.overrideSprite = moreSprites[1];
                break;
        }
    }

    /// <summary>
    /// 0 hides the button and 1 shows it; other values do nothing.
    /// </summary>
    void EnableDisable(int state)
    {
        switch (state)
        {
            case 0: // disable
                moreGamesButton.gameObject.SetActive(false);
                break;
            case 1: //enable
                moreGamesButton.gameObject.SetActive(true);
                break;
        }
    }

    // function to recieve MoreFreeGamesStatus enum from preloader
    // recipient handles the result i.e. if recieved MoreFreeGamesStatus.NOT_AVAILABLE then
    		// hide more games button
    public static void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status)
    {
        // Static, so it can be called without a reference, but it needs instance set by Awake.
        // Statuses outside these three cases leave the button as it is.
        switch (status)
        {
            case MoreFreeGamesStatus.NOT_AVAILABLE:
                instance.EnableDisable(0);
                instance.SwapMoreGameSprite(0);
                break;
            case MoreFreeGamesStatus.AVAILABLE:
                instance.EnableDisable(1);
                instance.SwapMoreGameSprite(0);
                break;
            case MoreFreeGamesStatus.AVAILABLE_WITH_NEW_GAMES:
                instance.EnableDisable(1);
                instance.SwapMoreGameSprite(1);
                break;
        }
    }

    // Show more games.
    public void PressMoreGames()
    {
        // Dereferences sdk directly; Start hides the button when sdk is null.
        Preloader.instance.sdk.ShowMoreFreeGames();
    }


}
