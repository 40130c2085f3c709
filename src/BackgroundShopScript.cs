/*
 * Runs a horizontally scrolling, endlessly looping shop strip of background skins. Start reads the
 * saved unlock lists from PlayerPrefs, loads a sprite and a locked-look material per skin from
 * Resources, spawns one placeholder per skin and spaces them evenly. Every frame, Update measures
 * each placeholder's distance from a centre marker and wraps far ones to the other end. It takes
 * the nearest as curImageNum, eases the panel toward it while snapping is on, and refreshes the
 * name text and buttons. Purchase, rate and select actions append to the unlocked lists or the
 * active background, write them back to PlayerPrefs, and let SwitchBuyButtonTo show one button
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundShopScript : MonoBehaviour
{
	/// <summary>
	/// Filled in scrollPanel child order after generation, so index i matches resource folder i,
	/// allSkinSprites[i], distancesToCenter[i] and the skinNum given to that placeholder.
	/// </summary>
	public List<GameObject> allSkinPlaceholders;
	/// <summary>
	/// Appended by GenerateSkinPlaceholders in placeholder order; SetCurrentBackground shows entry
	/// curImageNum upper-cased.
	/// </summary>
	public List<string> allSkinNames;
	public List<Material> allSkinLockedMaterials;
	public List<Sprite> allSkinSprites;
	public Text skinNameText;
	public GameObject shopImagePrefab;
	/// <summary>
	/// False between StartDrag and EndDrag, so Update stops pulling the panel toward the centred
	/// placeholder while the user drags.
	/// </summary>
	private bool snapping = true;
	/// <summary>
	/// Signed x distance, centre marker minus placeholder, in world units; a positive value means
	/// the placeholder lies left of the centre.
	/// </summary>
	private float[] distReposition;
	private RectTransform centerToCompare;
	private RectTransform scrollPanel;
	private float[] distancesToCenter;
	/// <summary>
	/// Slot step in anchored units, measured in Start from the first two placeholders.
	/// </summary>
	private int imageDistance;
	/// <summary>
	/// Index of the placeholder nearest the centre marker, recomputed every Update; most actions
	/// act on this placeholder.
	/// </summary>
	private int curImageNum;
	private float minDistance;

	/// <summary>
	/// In-memory copies of the saved arrays; each Add to either list here is followed by saving
	/// that whole list with PlayerPrefsX.
	/// </summary>
	private List<int> unlockedSkinNums;
	private List<string> unlockedSkinNames;

	private string defaultUnlockedName = "default";

	/// <summary>
	/// Coin-button normal and pressed sprites, read at curImageNum - 2, so entry 0 belongs to
	/// placeholder 2.
	/// </summary>
	public Sprite[] buySpritesUp;
	public Sprite[] buySpritesDw;
	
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

	/// <summary>
	/// Coin price per placeholder index, read as bgPrices[curImageNum].
	/// </summary>
	public int[] bgPrices;

	[Space(10)]
	public int numSkins;

	/// <summary>
	/// Fallback for the saved active background and the default entry for the unlocked-number
	/// array.
	/// </summary>
	private int defaultUnlockedNum;
	private int currentBackground;

	public static BackgroundShopScript instance;

	/// <summary>
	/// A saved ActiveBackground of 0, or none, which reads as 0, is treated as unset and replaced
	/// by defaultUnlockedNum before anything else reads it.
	/// </summary>
	private void GetUnlockedBackgroundsPref()
	{
		if (PlayerPrefs.GetInt("ActiveBackground", 0) == 0) {
			PlayerPrefs.SetInt ("ActiveBackground", defaultUnlockedNum);
		}

		// defaultUnlockedNum and defaultUnlockedName are passed as the PlayerPrefsX defaults for
		// the two arrays.
		unlockedSkinNums = PlayerPrefsX.GetIntArray ("UnlockedBackgroundNums", defaultUnlockedNum, 1).ToList();
		unlockedSkinNames = PlayerPrefsX.GetStringArray ("UnlockedBackgroundNames", defaultUnlockedName, 1).ToList();

		// Read after the possible write above, so it holds the stored value.
		currentBackground = PlayerPrefs.GetInt ("ActiveBackground");
	}

	/// <summary>
	/// Unlocks and activates the centred skin: appends its number and name and saves both, redraws
	/// the placeholders so it loses the locked material, then stores it as ActiveBackground.
	/// </summary>
	public void ConfirmUnlockBackground()
	{
		unlockedSkinNums.Add (allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinNum);
		PlayerPrefsX.SetIntArray ("UnlockedBackgroundNums", unlockedSkinNums.ToArray ());
		unlockedSkinNames.Add (allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinName);
		PlayerPrefsX.SetStringArray ("UnlockedBackgroundNames", unlockedSkinNames.ToArray ());
		print ("purchase passed");

		// Buttons are re-evaluated while ActiveBackground still names the old skin; the
		// SwitchBuyButtonTo(3) below then shows the play button for the newly active one.
		CheckIfSkinUnlocked();
		SetLockedUnlockedSkins();

		currentBackground = allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinNum;

		PlayerPrefs.SetInt ("ActiveBackground", currentBackground);

		SwitchBuyButtonTo(3);
	}

	public void GoBack()
	{
		ShopScript.instance.BackToShop();
	}

	void Awake() {

		instance = this;

	}

	/// <summary>
	/// Adds the name only if it is not already listed, and saves only the name list; the number
	/// list and placeholder materials are left as they are.
	/// </summary>
	public void RestoreCube(string restoreName)
	{
		if(!unlockedSkinNames.Contains(restoreName))
		{
		unlockedSkinNames.Add (restoreName);
		PlayerPrefsX.SetStringArray ("UnlockedBackgroundNames", unlockedSkinNames.ToArray ());
		}
	}

	void Start()
	{
		// Fresh lists replace any inspector values, so GetSkinMaterials appends from index 0 and
		// keeps index i matched to folder i.
		allSkinLockedMaterials = new List<Material> ();
		allSkinSprites = new List<Sprite> ();

		// Child 0 must be the scrolling content panel and child 1 the centre marker.
		scrollPanel = transform.GetChild (0).GetComponent<RectTransform> ();
		centerToCompare = transform.GetChild (1).GetComponent<RectTransform> ();

		// Must run before GenerateSkinPlaceholders, because SetLockedUnlockedSkins and
		// SetCurrentBackground read the unlocked lists.
		GetUnlockedBackgroundsPref();

		// Must precede GenerateSkinPlaceholders, which reads allSkinSprites and
		// allSkinLockedMaterials by index.
		GetSkinMaterials ();

		GenerateSkinPlaceholders ();

		// Sized numSkins, while Update indexes them over allSkinPlaceholders.Count, so the panel
		// must hold exactly numSkins children.
		distancesToCenter = new float[numSkins];
		distReposition = new float[numSkins];
		// The step between slots is taken from the first two placeholders, so at least two skins
		// are required. With SeparateBackgrounds spacing this is 500.
		imageDistance = (int)Mathf.Abs (allSkinPlaceholders [1].GetComponent<RectTransform> ().anchoredPosition.x - allSkinPlaceholders [0].GetComponent<RectTransform> ().anchoredPosition.x);

		// Placeholder 1 is added to the unlocked lists and saved, once.
		UnlockNightmode();

		GetSkinMaterials ();
	}

	/// <summary>
	/// Called each frame from Update for the centred placeholder; the text comparison lets the
	/// button refresh run only when the centred skin changes.
	/// </summary>
	void SetCurrentBackground()
	{
		if(skinNameText.text != allSkinNames[curImageNum].ToUpper())
		{
		skinNameText.text = allSkinNames[curImageNum].ToUpper();

		CheckIfSkinUnlocked();
		}
	}

	/// <summary>
	/// Picks the button set for the centred skin: play (3) if it is the saved active background,
	/// select (1) if its name is listed as unlocked, otherwise buy (0). It returns on the first
	/// match, and with an empty name list no button changes.
	/// </summary>
	private void CheckIfSkinUnlocked()
	{
		for(int i = 0; i<unlockedSkinNames.Count; i++)
		{
			if(allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinNum == PlayerPrefs.GetInt("ActiveBackground")  )
			{
				SwitchBuyButtonTo(3);
				return;
			}else if((allSkinPlaceholders[curImageNum].GetComponent<ShopIdentifier>().skinName == unlockedSkinNames[i]))
			{
				SwitchBuyButtonTo(1);
				return;
			}else
			{
				SwitchBuyButtonTo(0);
			}
		}
	}

	/// <summary>
	/// Index i pairs placeholder i with resource i, so placeholder order must match the resource
	/// folders. Locked skins also get the locked material; unlocked ones lose it.
	/// </summary>
	void SetLockedUnlockedSkins()
	{
		for(int i = 0; i<allSkinPlaceholders.Count; i++)
		{
			if(unlockedSkinNames.Contains(allSkinPlaceholders[i].GetComponent<ShopIdentifier>().skinName))
			{
				allSkinPlaceholders[i].GetComponent<Image>().sprite = allSkinSprites[i];
				allSkinPlaceholders[i].GetComponent<Image>().material = null;
			}else
			{
				allSkinPlaceholders[i].GetComponent<Image>().sprite = allSkinSprites[i];
				allSkinPlaceholders[i].GetComponent<Image>().material = allSkinLockedMaterials[i];
			}
		}
	}

	public void BuyWithIAP()
	{
		AudioManager.instance.PlayUIBackForward(1);
	}

	/// <summary>
	/// Price comes from the centred index. With 200 coins a 200-coin skin goes through, since the
	/// check is &gt;=. With 150 coins the currency text flashes red and nothing is saved.
	/// </summary>
	public void BuyWithCoins()
	{
		int costSkin = bgPrices[curImageNum];

		if (CurrencyManager.instance.GetNumCoins () >= costSkin) {
			AudioManager.instance.PlayUIBackForward(1);

			// Spending, unlocking and the first-purchase hook all run only in this branch, in this
			// order.
			ShopScript.instance.BuySkin (costSkin);

			ConfirmUnlockBackground();
			AudioManager.instance.PlayRandom (2);

			Preloader.instance.UnlockFirstBackgroundPurchase ();
		} else {
			CurrencyTextManager.instance.FlashRed();
		}
	}

	/// <summary>
	/// Adds placeholder index 1 for free; the guard checks only the name list, so the number is
	/// appended only together with a new name.
	/// </summary>
	void UnlockNightmode()
	{
		if(!unlockedSkinNames.Contains(allSkinPlaceholders [1].GetComponent <ShopIdentifier> ().skinName))
		{
		unlockedSkinNums.Add (allSkinPlaceholders [1].GetComponent <ShopIdentifier> ().skinNum);
		PlayerPrefsX.SetIntArray ("UnlockedBackgroundNums", unlockedSkinNums.ToArray ());
		unlockedSkinNames.Add (allSkinPlaceholders [1].GetComponent <ShopIdentifier> ().skinName);
		PlayerPrefsX.SetStringArray ("UnlockedBackgroundNames", unlockedSkinNames.ToArray ());
		}
	}

	/// <summary>
	/// Unlocks the centred skin only when the saved "Rated" value is 1. Unlike
	/// ConfirmUnlockBackground, it neither activates the skin nor redraws placeholder materials;
	/// only the buttons update.
	/// </summary>
	public void RateForSkin()
	{
		AudioManager.instance.PlayUIBackForward(1);

		if(PlayerPrefs.GetInt("Rated", 0) == 1)
		{
		unlockedSkinNums.Add (allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinNum);
		PlayerPrefsX.SetIntArray ("UnlockedBackgroundNums", unlockedSkinNums.ToArray ());
		unlockedSkinNames.Add (allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinName);
		PlayerPrefsX.SetStringArray ("UnlockedBackgroundNames", unlockedSkinNames.ToArray ());
		CheckIfSkinUnlocked();
		}
	}

	/// <summary>
	/// Stores the centred skin as active without checking the unlocked lists. That saved value is
	/// what CheckIfSkinUnlocked and GoToCurrentActiveSkinCo compare against.
	/// </summary>
	public void SelectBackground()
	{
		AudioManager.instance.PlayUIBackForward(1);

		currentBackground = allSkinPlaceholders [curImageNum].GetComponent <ShopIdentifier> ().skinNum;

		PlayerPrefs.SetInt ("ActiveBackground", currentBackground);
		SwitchBuyButtonTo(3);
	}

	public void PlayWithBackground()
	{
		AudioManager.instance.PlayUIBackForward(1);

				// 10 or more coins loads the game scene; 9 or fewer goes to the main menu.
				if(CurrencyManager.instance.GetNumCoins() > 9) {
					SceneLoader.instance.GoToGame();
				} else {
					SceneLoader.instance.GoToMainMenu();
				}
	}

	public void GoToCurrentActiveSkin()
	{
		StartCoroutine (GoToCurrentActiveSkinCo ());
	}

	/// <summary>
	/// Steps one slot every 0.1 s until Update reports the target as centred. Direction comes from
	/// which half the target lies in.
	/// </summary>
	IEnumerator GoToCurrentActiveSkinCo () {

		int activeNum = PlayerPrefs.GetInt ("ActiveBackground", defaultUnlockedNum);

		if (activeNum != curImageNum) {

			// MoveLeft shifts the panel right, so curImageNum counts down and wraps from 0 to the
			// last index; targets in the upper half take that route. With 6 skins, going from 0 to
			// 5 needs one MoveLeft. curImageNum changes only through Update.
			if (activeNum > allSkinPlaceholders.Count / 2) {

					do {

						MoveLeft ();
						// The 0.1 s wait matches MoveLeftRight's glide time, so each step finishes
						// before the next starts.
						yield return new WaitForSeconds (0.1f);

					} while(curImageNum != activeNum);

			} else {

				do {

					MoveRight ();
					yield return new WaitForSeconds (0.1f);

				} while(curImageNum != activeNum);

			}

		}

		CheckIfSkinUnlocked();
	}

	/// <summary>
	/// State 0 shows the coin and money buy buttons, 1 select, 2 rate and 3 play; any other value
	/// changes nothing.
	/// </summary>
	private void SwitchBuyButtonTo(int whichOne)
	{
		if(whichOne == 0)
		{
			
			// Placeholders 0 and 1 have no coin sprites, so they keep whatever sprite the button
			// last had.
			if (curImageNum > 1) {
				
				coinBuyButton.GetComponent<Image> ().sprite = buySpritesUp [curImageNum - 2];
				SpriteState buyState = coinBuyButton.GetComponent<Button> ().spriteState;
				
				buyState.pressedSprite = buySpritesDw [curImageNum - 2];
				
				coinBuyButton.GetComponent<Button> ().spriteState = buyState;
			}

			
			coinBuyButton.SetActive (true);
			moneyBuyButton.SetActive (true);
			playButton.SetActive (false);
			selectButton.SetActive (false);
			rateButton.SetActive (false);
		}else if(whichOne == 1)
		{
			coinBuyButton.SetActive (false);
			moneyBuyButton.SetActive (false);
			playButton.SetActive (false);
			selectButton.SetActive (true);
			rateButton.SetActive (false);
		}else if(whichOne == 2)
		{
			coinBuyButton.SetActive (false);
			moneyBuyButton.SetActive (false);
			playButton.SetActive (false);
			selectButton.SetActive (false);
			rateButton.SetActive (true);
		} else if(whichOne == 3)
		{
			coinBuyButton.SetActive (false);
			moneyBuyButton.SetActive (false);
			playButton.SetActive (true);
			selectButton.SetActive (false);
			rateButton.SetActive (false);
		}
	}

	/// <summary>
	/// Each Resources folder Backgrounds/i must hold at least one Material and one Sprite; only the
	/// first of each is used, and an empty folder makes the [0] index throw.
	/// </summary>
	void GetSkinMaterials()
	{
		for(int i = 0; i<numSkins; i++)
		{
			allSkinLockedMaterials.Add(Resources.LoadAll<Material> ("Backgrounds/"+i.ToString ())[0]);
			allSkinSprites.Add(Resources.LoadAll<Sprite> ("Backgrounds/"+i.ToString ())[0]);
		}
	}

	void GenerateSkinPlaceholders()
	{
		for (int i = 0; i < numSkins; i++) 
		{
			GameObject placeholder = Instantiate(shopImagePrefab, shopImagePrefab.transform.position, shopImagePrefab.transform.rotation);
			// The lower-cased sprite name, split on "_", must have at least two parts; the second
			// is the skin name, so a sprite named "bg_Forest_2" gives "forest".
			string spriteName = allSkinSprites[i].name.ToLower();

			string[] separatedNameNumber = spriteName.Split(new string[] { "_"}, System.StringSplitOptions.None);

			// skinNum is the loop index, so skin numbers equal resource folder numbers.
			placeholder.GetComponent<ShopIdentifier>().SetNameNum(separatedNameNumber[1], i);

			allSkinNames.Add(placeholder.GetComponent<ShopIdentifier>().skinName);

			placeholder.transform.SetParent (scrollPanel.transform);
			// SetParent keeps the world transform by default, which alters local scale, so the
			// scale is reset to one afterwards.
			placeholder.transform.localScale = Vector3.one;
			placeholder.GetComponent<Image>().sprite = allSkinSprites[i];
			placeholder.GetComponent<Image>().material = allSkinLockedMaterials[i];
		}

		SeparateBackgrounds();

		// Every child of the panel is collected, so any extra child would also be taken in and
		// shift the indices.
		for(int i = 0; i<scrollPanel.transform.childCount; i++)
		{
			allSkinPlaceholders.Add(scrollPanel.transform.GetChild(i).gameObject);
		}

		SetLockedUnlockedSkins();

		SetCurrentBackground();
	}

	/// <summary>
	/// Child i goes to anchored x = i * 500, so 6 children sit at 0, 500 … 2500; only the panel
	/// itself then moves.
	/// </summary>
	void SeparateBackgrounds()
	{
		for(int i = 0; i<scrollPanel.transform.childCount; i++)
		{
			scrollPanel.transform.GetChild(i).transform.localPosition = Vector3.zero;
			scrollPanel.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector2(i*500f, 0);
		}
	}

	void Update()
	{
		for(int i = 0; i<allSkinPlaceholders.Count; i++)
		{
			// World positions are compared here, which is why the wrap threshold below is scaled
			// by lossyScale.x.
			distReposition[i] = centerToCompare.GetComponent<RectTransform>().position.x - allSkinPlaceholders[i].GetComponent<RectTransform>().position.x;
			distancesToCenter[i] = Mathf.Abs(distReposition[i]);

			// A placeholder more than half the strip left of the centre jumps right by the full strip
			// width. With 6 skins at 500 apart that is 3000, which keeps the loop endless.
			if(distReposition[i] > numSkins*imageDistance*scrollPanel.lossyScale.x/2)
			{
				float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
				float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
				Vector2 newAnchoredPos = new Vector2(curX+(numSkins*imageDistance), curY);
				allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}
			else if(distReposition[i] < -numSkins*imageDistance*scrollPanel.lossyScale.x/2)
			{
				float curX = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x;
				float curY = allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y;
				Vector2 newAnchoredPos = new Vector2(curX-(numSkins*imageDistance), curY);
				allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}
		}

		// When two distances tie, the later loop index wins, because each match overwrites
		// curImageNum.
		minDistance = Mathf.Min(distancesToCenter);

		for(int i = 0; i<allSkinPlaceholders.Count; i++)
		{
			if(minDistance == distancesToCenter[i])
			{
				if(curImageNum != i)
				{
					curImageNum = i;
				}
			}
			if(i != curImageNum)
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
				Vector3 newAnchoredPos = new Vector3 (curX, curY);

				allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;

				SetCurrentBackground();
			}
		}


		if(snapping)
		{
			// Aiming the panel at the negated anchored x brings that placeholder under the centre;
			// a placeholder at 1000 pulls the panel toward -1000.
			LerpToImage(-(allSkinPlaceholders[curImageNum].GetComponent<RectTransform>().anchoredPosition.x));
		}	
		LerpSize();
	}

	/// <summary>
	/// Covers 20 * deltaTime of the remaining gap each frame, about a third at 60 fps; at 20 fps or
	/// lower, Lerp clamps and the panel jumps straight to the target.
	/// </summary>
	void LerpToImage(float position)
	{
		float newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * 20f);
		Vector2 newPosition = new Vector2(newX, scrollPanel.anchoredPosition.y);
		scrollPanel.anchoredPosition = newPosition;
	}

	/// <summary>
	/// Eases every placeholder toward a 10 by 10 size at 10 * deltaTime per frame; the current
	/// width feeds both width and height.
	/// </summary>
	void LerpSize()
	{
		float newSize;
		for (int i = 0; i < numSkins; i++) {
			newSize = 10;
			if (allSkinPlaceholders [i].GetComponent<RectTransform> ().sizeDelta.x != newSize) {
				float value = Mathf.Lerp (allSkinPlaceholders [i].GetComponent<RectTransform> ().sizeDelta.x, newSize, Time.deltaTime * 10f);

				Vector2 newSizes = new Vector2 (value, value);

				allSkinPlaceholders [i].GetComponent<RectTransform> ().sizeDelta = newSizes;
			}
		}
	}

	/// <summary>
	/// Target y is 0 for the centred placeholder and -35 * (distance + 1) for the others, so a
	/// distance of 2 gives -105.
	/// </summary>
	void LerpY()
	{
		float newY;
		for(int i = 0; i<numSkins; i++)
		{
			if(i == curImageNum)
			{
				newY = 0;
			}else
			{
				newY = distancesToCenter[i]*-35f-35f;
			}

			if(allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y != newY)
			{
				float value = Mathf.Lerp(allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.y, newY, Time.deltaTime * 10f);
				Vector2 newPositionAnchor = new Vector2(allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition.x, value);

				allSkinPlaceholders[i].GetComponent<RectTransform>().anchoredPosition = newPositionAnchor;
			}
		}
	}

	public void StartDrag()
	{
		snapping = false;
	}

	public void EndDrag()
	{
		snapping = true;
	}

	public void MoveLeft()
	{
		AudioManager.instance.PlayUIBackForward(0);
		StartCoroutine (MoveLeftRight(1));
	}

	public void MoveRight()
	{
		AudioManager.instance.PlayUIBackForward(1);
		StartCoroutine (MoveLeftRight(-1));
	}

	/// <summary>
	/// Linear glide of one slot over 0.1 s. The last Lerp factor stays below 1, so the exact end
	/// point is never written and the snapping in Update settles the panel.
	/// </summary>
	IEnumerator MoveLeftRight(int dir)
	{
		float elapsedTime = 0f;
		float totalTime = 0.1f;
		Vector2 startingPos = new Vector2 (scrollPanel.anchoredPosition.x, scrollPanel.anchoredPosition.y);
		Vector2 endPos = new Vector2 (scrollPanel.anchoredPosition.x + (1 * dir*imageDistance), scrollPanel.anchoredPosition.y);
		while(elapsedTime < totalTime)
		{
			scrollPanel.anchoredPosition = Vector2.Lerp (startingPos, endPos, elapsedTime / totalTime);
			elapsedTime += Time.deltaTime;
			// Yield here
			yield return new WaitForEndOfFrame();
		}

		// After the glide, the centred placeholder is brought forward to world z -3 and all others
		// set to 0, using curImageNum as Update last left it.
		for (int i = 0; i < allSkinPlaceholders.Count; i++) {
			if (i == curImageNum) {
				Vector3 curPos = allSkinPlaceholders [i].GetComponent<RectTransform> ().position;
				curPos.z = -3;
				allSkinPlaceholders [i].GetComponent<RectTransform> ().position = curPos;
			} else {
				Vector3 curPos = allSkinPlaceholders [i].GetComponent<RectTransform> ().position;
				curPos.z = 0;
				allSkinPlaceholders [i].GetComponent<RectTransform> ().position = curPos;
			}
		}
	}
}
