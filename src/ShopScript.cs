/*
 * Switches among the main shop panel and the cube and background shops, keeping exactly one of the
 * three panels active. Opening a sub-shop hides the banner, then shows that shop's own banner
 * after one second. The back buttons and the Android Escape key return to the shop or the main
 * menu, and BuySkin deducts the price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScript : MonoBehaviour
{
    public GameObject shopPanel;
    public GameObject cubeShopPanel;
    public GameObject backgroundShopPanel;
    public Text coinsNumText;
    public int[] unlockPrice;
    public static ShopScript instance;

    void Awake()
    {
        // Awake updates the currency text, which requires CurrencyTextManager.instance to be
        // assigned already.
        instance = this;
        CurrencyTextManager.instance.UpdateText();
    }

    void Start()
    {
        shopPanel.SetActive(true);
        cubeShopPanel.SetActive(false);
        backgroundShopPanel.SetActive(false);
        Preloader.instance.HideBanner();
        Preloader.instance.CheckIfAdAvailable("new_spin_gacha");
    }

    void Update()
    {
        // On Android, the back button arrives as KeyCode.Escape.
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyUp(KeyCode.Escape))
        {
            BackToMainMenu();
        }
    }

    public void OpenCubeShop()
    {
        Preloader.instance.HideBanner();
        // Invoke looks the method up by name, so renaming LocalShowBannerCube means the delayed
        // banner is no longer shown.
        Invoke("LocalShowBannerCube", 1f);
        AudioManager.instance.PlayUIBackForward(1);
        shopPanel.SetActive(false);
        cubeShopPanel.SetActive(true);
        backgroundShopPanel.SetActive(false);

        CubeShopScript.instance.GoToCurrentActiveSkin();
    }

    void LocalShowBannerCube()
    {
        Preloader.instance.ShowBanner("cube_skin_shop_banner");
    }

    void LocalShowBannerWallpaper()
    {
        Preloader.instance.ShowBanner("wallpaper_shop_banner");
    }

    public void OpenBackgroundShop()
    {
        Preloader.instance.HideBanner();
        // Invoke looks the method up by name, so renaming LocalShowBannerWallpaper means the
        // delayed banner is no longer shown.
        Invoke("LocalShowBannerWallpaper", 1f);
        AudioManager.instance.PlayUIBackForward(1);
        shopPanel.SetActive(false);
        cubeShopPanel.SetActive(false);
        backgroundShopPanel.SetActive(true);

        BackgroundShopScript.instance.GoToCurrentActiveSkin();
    }

    public void BackToShop()
    {
        AudioManager.instance.PlayUIBackForward(0);
        shopPanel.SetActive(true);
        cubeShopPanel.SetActive(false);
        backgroundShopPanel.SetActive(false);
        Preloader.instance.HideBanner();
    }

    public void BackToMainMenu()
    {
        AudioManager.instance.PlayUIBackForward(0);
        SceneLoader.instance.GoToMainMenu();
    }

    public void BuySkin(int numCost)
    {
        // The cost is negated, so a price of 50 calls AddRemoveCurrency(-50).
        CurrencyManager.instance.AddRemoveCurrency(-numCost);
    }

}
