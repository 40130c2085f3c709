/*
 * Runs the cube skin shop as an endless horizontal carousel and manages which skins are unlocked
 * and which is active, all stored in PlayerPrefs. Start loads the stored unlocks, loads two
 * materials per skin, builds one placeholder per skin under the scroll panel and measures the gap
 * between placeholders. Each frame Update measures every placeholder's distance to a center marker
 * and moves far ones to the other end. It takes the closest as the current skin, glides the panel
 * onto it unless a drag is active, and scales and lowers the others by distance. Changing the
 * current skin resets the buttons through CheckIfCubeUnlocked and SwitchBuyButtonTo, and each
 * purchase or unlock writes the lists back before refreshing them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using System.Linq;
using System;

public class CubeShopScript : MonoBehaviour
{
    /// <summary>
    /// Filled from the scroll panel's children after generation, so index i must match skin i in
    /// the material lists.
    /// </summary>
    public List<GameObject> allSkinPlaceholders;
    public List<string> allSkinNames;
    public List<Material> allCubeSkinLockedMaterials;
    public List<Material> allCubeSkinUnlockedMaterials;



    public Text skinNameText;

    public GameObject shopImagePrefab;
    public GameObject gatchaPanel;

    [Space(10)]
    public GameObject coinBuyButton;
    [Space(10)]
    public GameObject moneyBuyButton;
    [Space(10)]
    public GameObject playButton;
    [Space(10)]
    public GameObject rateButton;
    [Space(10)]
    public GameObject selectButton;
    [Space(10)]

    public int numSkins;
    /// <summary>
    /// Signed horizontal offset from the center marker to each placeholder, in world units;
    /// positive means the placeholder is left of center.
    /// </summary>
    private float[] distReposition;

    RectTransform centerToCompare;
    RectTransform scrollPanel;

    float[] distancesToCenter;
    /// <summary>
    /// The gap between neighbouring placeholders in anchored units, taken from the first two
    /// placeholders in Start, so at least two skins are needed.
    /// </summary>
    private int imageDistance;

    /// <summary>
    /// Cleared while the user drags so Update stops pulling the panel onto the nearest skin.
    /// </summary>
    bool snapping = true;
    /// <summary>
    /// Index of the placeholder closest to the center marker, updated every frame in Update.
    /// </summary>
    int curImageNum;
    private float minDistance;

    List<int> unlockedSkinNums;
    List<string> unlockedSkinNames;

    int defaultUnlockedNum = 1; //wavy
    string defaultUnlockedName = "wavy";

    int currentCube = 1;

    public static CubeShopScript instance;

    private void GetUnlockedCubesPref()
    {
        if (!PlayerPrefs.HasKey("ActiveCube"))
        {
            PlayerPrefs.SetInt("ActiveCube", defaultUnlockedNum);
        }
        // Copies are reloaded from PlayerPrefs before each change, so the stored arrays are the
        // source of truth.
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();
        currentCube = PlayerPrefs.GetInt("ActiveCube", defaultUnlockedNum);
    }

    public void ConfirmUnlockCube()
    {
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();
        // The current skin's number and name are appended to the two separately stored arrays.
        unlockedSkinNums.Add(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinNum);
        PlayerPrefsX.SetIntArray("UnlockedCubeNums", unlockedSkinNums.ToArray());
        unlockedSkinNames.Add(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinName);

        PlayerPrefsX.SetStringArray("UnlockedCubeNames", unlockedSkinNames.ToArray());
        print("purchase passed");

        // Both refreshes reread the arrays just saved, so buttons and materials show the new
        // unlock.
        CheckIfCubeUnlocked();
        SetLockedUnlockedSkins();

        currentCube = allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinNum;
        PlayerPrefs.SetInt("ActiveCube", currentCube);
        SwitchBuyButtonTo(3);
    }

    public void GoBack()
    {
        ShopScript.instance.BackToShop();
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only the name list is changed; the number list stays as it is.
    /// </summary>
    public void RestoreCube(string restoreName)
    {
        if(unlockedSkinNames.Contains(restoreName) == false)
        {
            unlockedSkinNames.Add(restoreName);
            PlayerPrefsX.SetStringArray("UnlockedCubeNames", unlockedSkinNames.ToArray());
        }
    }

    void Start()
    {
        allCubeSkinLockedMaterials = new List<Material>();
        allCubeSkinUnlockedMaterials = new List<Material>();
        // Child 0 must be the scroll panel and child 1 the center marker used for distance checks.
        scrollPanel = transform.GetChild(0).GetComponent<RectTransform>();
        centerToCompare = transform.GetChild(1).GetComponent<RectTransform>();
        // Order matters: unlocks must be loaded before the placeholders get their locked or
        // unlocked materials, and placeholders must exist and be spaced before imageDistance is
        // measured.
        GetUnlockedCubesPref();

        GetSkinMaterials();
        GenerateSkinPlaceholders();

        gatchaPanel.GetComponent<GatchaScript>().ReadyGatcha();

        distancesToCenter = new float[numSkins];
        distReposition = new float[numSkins];
        // With the spacing set in SeparateCubes this gives 80: placeholders sit at x = 0, 80, 160
        // and so on.
        imageDistance = (int)Mathf.Abs(allSkinPlaceholders[1].GetComponent<RectTransform>().anchoredPosition.x - allSkinPlaceholders[0].GetComponent<RectTransform>().anchoredPosition.x);


    }

    void SetCurrentCube()
    {
        // Comparing with the shown name means the button check runs only when the centered skin
        // changes, not every frame that Update calls this.
        if(skinNameText.text != allSkinNames[curImageNum].ToUpper())
        {
            skinNameText.text = allSkinNames[curImageNum].ToUpper();
            CheckIfCubeUnlocked();
        }
    }

    /// <summary>
    /// Picks the button set for the centered skin: play if it is active, select if its name is in
    /// the unlocked list, rate for the skin named "light", otherwise coin and money buy. Play and
    /// select return at once, but rate and buy leave the loop running, so a later match for an
    /// unlocked name still wins.
    /// </summary>
    void CheckIfCubeUnlocked()
    {
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();

        for (int i = 0; i < unlockedSkinNames.Count; i++)
        {
            if(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinNum == PlayerPrefs.GetInt("ActiveCube"))
            {
                SwitchBuyButtonTo(3);
                return;
            }

            else if(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinName == unlockedSkinNames[i])
            {
                SwitchBuyButtonTo(1);
                return;
            }
            else if(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinName == "light")
            {
                SwitchBuyButtonTo(2);
            }
            else
            {
                SwitchBuyButtonTo(0);
            }

        }

    }

    void SetLockedUnlockedSkins()
    {
        for (int i = 0; i < allSkinPlaceholders.Count; i++)
        {
            if (unlockedSkinNames.Contains(allSkinPlaceholders[i].GetComponent<ShopIdentifier>().skinName))
            {
                // Index i is used both for the placeholder and the material lists, relying on both
                // being built in the same order.
                allSkinPlaceholders[i].transform.GetChild(0).GetComponent<Renderer>().material = allCubeSkinUnlockedMaterials[i];

            }
            else
            {
                allSkinPlaceholders[i].transform.GetChild(0).GetComponent<Renderer>().material = allCubeSkinLockedMaterials[i];
            }
        }
    }

    public void BuyWithIAP()
    {
        AudioManager.instance.PlayUIBackForward(1);
    }

    public void BuyWithCoins()
    {

        // Buying costs 1000 coins; the balance is reread from PlayerPrefs by GetNumCoins.
        if (CurrencyManager.instance.GetNumCoins() >= 1000)
        {
            print("Buying cube with coins...");
            AudioManager.instance.PlayUIBackForward(1);
            ShopScript.instance.BuySkin(1000);
            ConfirmUnlockCube();
        }
        else
        {
            // Without enough coins nothing is bought and the coin display flashes instead.
            CurrencyTextManager.instance.FlashRed();
        }
    }

    public void RateForSkin()
    {
        AudioManager.instance.PlayUIBackForward(1);
        Application.OpenURL("https://www.facebook.com/SampleStudioPage/");
        // The "light" skin is granted a fixed 3 seconds after the external page is opened.
        StartCoroutine(UnlockRateSkin());
    }


    IEnumerator UnlockRateSkin()
    {
        yield return new WaitForSeconds(3f);
        unlockedSkinNums = PlayerPrefsX.GetIntArray("UnlockedCubeNums", defaultUnlockedNum, 1).ToList();
        unlockedSkinNames = PlayerPrefsX.GetStringArray("UnlockedCubeNames", defaultUnlockedName, 1).ToList();
        // The "light" skin is stored as number 0 and is made the active cube at once.
        unlockedSkinNums.Add(0);
        PlayerPrefsX.SetIntArray("UnlockedCubeNums", unlockedSkinNums.ToArray());
        unlockedSkinNames.Add("light");

        PlayerPrefsX.SetStringArray("UnlockedCubeNames", unlockedSkinNames.ToArray());

        PlayerPrefs.SetInt("ActiveCube", 0);
        SwitchBuyButtonTo(3);
    }

    public void PlayWithCube()
    {
        AudioManager.instance.PlayUIBackForward(1);
        // At least 10 coins are needed to start a game; otherwise the player is sent to the main
        // menu.
        if (CurrencyManager.instance.GetNumCoins() > 9)
        {
            SceneLoader.instance.GoToGame();
        }
        else
        {
            SceneLoader.instance.GoToMainMenu();
        }
    }

    public void SelectCube()
    {
        AudioManager.instance.PlayUIBackForward(1);
        currentCube = allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinNum;
        PlayerPrefs.SetInt("ActiveCube", currentCube);
        SwitchBuyButtonTo(3);
    }

    public void GoToCurrentActiveSkin()
    {
        StartCoroutine(GoToCurrentActiveSkinCo());
    }

    /// <summary>
    /// Steps the carousel one skin at a time, 0.1 seconds apart, until the centered index equals
    /// the stored active skin number. This relies on each skin number equalling its placeholder
    /// index, as set in GenerateSkinPlaceholders. With 10 skins and active skin 7, 7 &gt; 5 so it
    /// steps with MoveLeft, otherwise with MoveRight; Update moves far placeholders to the other
    /// end, so either way reaches the target.
    /// </summary>
    IEnumerator GoToCurrentActiveSkinCo()
    {
        int activeNum = PlayerPrefs.GetInt("ActiveCube", defaultUnlockedNum);


        if (activeNum != curImageNum)
        {

            if (activeNum > allSkinPlaceholders.Count/2 )
            {
                do
                {
                    MoveLeft();
                    yield return new WaitForSeconds(0.1f);
                } while (curImageNum != activeNum);
            }
            else
            {
                do
                {
                    MoveRight();
                    yield return new WaitForSeconds(0.1f);
                } while (curImageNum != activeNum);
            }
        }
        SelectCube();
        CheckIfCubeUnlocked();
    }

    /// <summary>
    /// 0 shows coin and money buy, 1 select, 2 rate, 3 play; any other value changes nothing.
    /// </summary>
    void SwitchBuyButtonTo(int whichOne)
    {
        if (whichOne == 0)
        {
            coinBuyButton.SetActive(true);
            moneyBuyButton.SetActive(true);
            playButton.SetActive(false);
            selectButton.SetActive(false);
            rateButton.SetActive(false);

        }
        else if (whichOne == 1)
        {
            coinBuyButton.SetActive(false);
            moneyBuyButton.SetActive(false);
            playButton.SetActive(false);
            selectButton.SetActive(true);
            rateButton.SetActive(false);
        }
        else if (whichOne == 2)
        {
            coinBuyButton.SetActive(false);
            moneyBuyButton.SetActive(false);
            playButton.SetActive(false);
            selectButton.SetActive(false);
            rateButton.SetActive(true);

        }
        else if (whichOne == 3)
        {
            coinBuyButton.SetActive(false);
            moneyBuyButton.SetActive(false);
            playButton.SetActive(true);
            selectButton.SetActive(false);
            rateButton.SetActive(false);
        }
    }

    void GetSkinMaterials()
    {
        for (int i = 0; i < numSkins; i++)
        {
            // Each skin has a resources folder named by its index; from its loaded materials,
            // index 5 is used as the locked look and index 3 as the unlocked look.
            allCubeSkinLockedMaterials.Add(Resources.LoadAll<Material>("CubeMaterials/" + i)[5]);
            allCubeSkinUnlockedMaterials.Add(Resources.LoadAll<Material>("CubeMaterials/" + i)[3]);
        }
    }

    void GenerateSkinPlaceholders()
    {
        for (int i = 0; i < numSkins; i++)
        {
            GameObject placeholder = Instantiate(shopImagePrefab, shopImagePrefab.transform.position, shopImagePrefab.transform.rotation);

            string materialName = allCubeSkinLockedMaterials[i].name.ToLower();
            // The skin name is the locked material's name in lower case up to the first
            // underscore.
            string[] splitName = materialName.Split(new string[] { "_" }, System.StringSplitOptions.None);
            // The skin number is the loop index, which other methods compare with the active cube
            // number and with the carousel index.
            placeholder.GetComponent<ShopIdentifier>().SetNameNum(splitName[0], i);
            allSkinNames.Add(placeholder.GetComponent<ShopIdentifier>().skinName);

            placeholder.transform.SetParent(scrollPanel.transform);
            placeholder.transform.localScale = Vector3.one;
            placeholder.transform.GetChild(0).GetComponent<Renderer>().material = allCubeSkinLockedMaterials[i];
        }
        // Spacing must run before the placeholders are collected and before Start measures
        // imageDistance from them.
        SeparateCubes();

        for (int i = 0; i < scrollPanel.transform.childCount; i++)
        {
            allSkinPlaceholders.Add(scrollPanel.transform.GetChild(i).gameObject);
        }

        SetLockedUnlockedSkins();

        SetCurrentCube();


    }

    void SeparateCubes()
    {
        for (int i = 0; i < scrollPanel.transform.childCount; i++)
        {
            scrollPanel.transform.GetChild(i).transform.localPosition = Vector3.zero;

            // Integer math: i * 160 / 2 is i * 80, so the gap is 80 anchored units.
            scrollPanel.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 160 / 2, 0);
        }
    }

    #region critical
    void Update()
    {
        for (int i = 0; i < allSkinPlaceholders.Count; i++)
        {
            distReposition[i] = centerToCompare.GetComponent<RectTransform>().position.x - allSkinPlaceholders[i].GetComponent<RectTransform>().position.x;

            distancesToCenter[i] = Mathf.Abs(distReposition[i]);

            // Wraps the carousel: the threshold is half the strip width in world units. With 10
            // skins, a gap of 80 and scale 1 the strip is 800 wide, so a placeholder more than 400
            // left of center moves 800 right in anchored units, and one more than 400 to the right
            // moves 800 left.
            if (distReposition[i] > numSkins * imageDistance * scrollPanel.lossyScale.x / 2)
            {
                float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX + (numSkins * imageDistance), curY);
                allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
            else if (distReposition[i] < -numSkins * imageDistance * scrollPanel.lossyScale.x / 2)
            {
                float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX - (numSkins * imageDistance), curY);
                allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
        }

        // The smallest distance picks the centered placeholder; on a tie the later index wins.
        minDistance = Mathf.Min(distancesToCenter);

        for (int i = 0; i < allSkinPlaceholders.Count; i++)
        {
            if (minDistance == distancesToCenter[i] && curImageNum != i)
                curImageNum = i;

            if (i != curImageNum)
            {

                float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX, curY);
                allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;



            }
            else
            {

                float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
                Vector2 newAnchoredPos = new Vector2(curX, curY);
                allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
                SetCurrentCube();
            }
        }

        if (snapping == true)
        {
            // The panel's anchored x is pulled toward the negated x of the centered placeholder,
            // which lines that placeholder up with the panel origin.
            LerpToImage(-allSkinPlaceholders[curImageNum].GetComponent<RectTransform>().anchoredPosition.x);

  
        }


        LerpSize();
        LerpY();
    }

    void LerpToImage(float position)
    {
        // A factor of deltaTime * 20 closes about a third of the remaining gap per frame at 60
        // frames per second, so it eases in rather than arriving exactly.
        float newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * 20f);
        Vector2 newPos = new Vector2(newX, scrollPanel.anchoredPosition.y);
        scrollPanel.anchoredPosition = newPos;

    }

    void LerpSize()
    {
        for (int i = 0; i < numSkins; i++)
        {

            float newSize;

            // The centered skin grows toward 70; others toward 40 / distance + 10, so a
            // placeholder 80 units away aims at 10.5 and farther ones approach 10.
            if (i == curImageNum)
                newSize = 70;
            else
                newSize = (40 / distancesToCenter[i]) + 10;

            if (allSkinPlaceholders[i].GetComponent<RectTransform>().sizeDelta.x != newSize)
            {
                float sizeLerp = Mathf.Lerp(allSkinPlaceholders[i].GetComponent<RectTransform>().sizeDelta.x, newSize, Time.deltaTime * 10f);
                Vector2 newSizeVect2 = new Vector2(sizeLerp, sizeLerp);
                allSkinPlaceholders[i].GetComponent<RectTransform>().sizeDelta = newSizeVect2;
                Vector3 newSizeVect3 = new Vector3(sizeLerp, sizeLerp, sizeLerp);
                // The child's 3D scale follows the same value so the cube model matches the rect
                // size.
                allSkinPlaceholders[i].transform.GetChild(0).transform.localScale = newSizeVect3;

            }




        }
    }

    void LerpY()
    {

        for (int i = 0; i < numSkins; i++)
        {
            float newSizeY;

            // The centered skin rises to y 0; others sink by distance, so one 2 units away aims at
            // 2 * -35 - 35 = -105.
            if (i == curImageNum)
                newSizeY = 0;
            else
                newSizeY = (distancesToCenter[i] * -35) - 35;

            if (allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y != newSizeY)
            {
                float yLerp = Mathf.Lerp(allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y, newSizeY, Time.deltaTime * 10f);
                Vector2 newPos = new Vector2(allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x, yLerp);
                allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newPos;

            }
        }
    }
    #endregion



    public void StartDrag()
    {
        snapping = false;
    }
    public void EndDrag()
    {
        snapping = true;
    }

    /// <summary>
    /// Moving left shifts the panel right by one gap, so the skin to the left comes to the center.
    /// </summary>
    public void MoveLeft()
    {

        AudioManager.instance.PlayUIBackForward(0);
        StartCoroutine(MoveLeftRight(1));
    }
    public void MoveRight()
    {
        AudioManager.instance.PlayUIBackForward(1);
        StartCoroutine(MoveLeftRight(-1));
    }

    IEnumerator MoveLeftRight(int dir)
    {
        float elapsedTime = 0f;
        float totalTime = 0.1f;

        Vector2 startingPos = new Vector2(scrollPanel.anchoredPosition.x, scrollPanel.anchoredPosition.y);
        // The target is one gap away from where the panel is when the step starts.
        Vector2 endPos = new Vector2(scrollPanel.anchoredPosition.x + (dir * imageDistance), scrollPanel.anchoredPosition.y);

        // The loop ends when time runs out without setting endPos exactly; Update's snapping then
        // settles the panel on the nearest skin.
        while (elapsedTime < totalTime)
        {

            scrollPanel.anchoredPosition = Vector2.Lerp(startingPos, endPos, (elapsedTime / totalTime));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void LaunchGatcha()
    {
        AudioManager.instance.PlayUIBackForward(1);
        gatchaPanel.SetActive(true);
        // The panel bounces down to anchored y -5 over one second.
        gatchaPanel.GetComponent<RectTransform>().DOAnchorPosY(-5f, 1f).SetEase(Ease.OutBounce);
    }

}
