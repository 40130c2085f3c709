/*
 * Runs the pre-match wager panel, taking coins out of the balance as the stake rises and giving
 * them back as it falls. When the balance allows, Start takes a 10-coin opening stake and calls
 * DecreaseIncrease(1) to enter tier 0. The buttons then step through four tiers: wagerValues holds
 * each step's cost and wagerVisualValues the running totals. setWagerToMax refunds and re-stakes
 * the largest affordable tier. Ok hands the total to CurrencyManager and starts the match; Cancel,
 * the Android back key and quitting before Ok refund totalWager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WagerSystem : MonoBehaviour {

	public static WagerSystem instance;
	public Text valueText;
	public Image chestImage;
	public Sprite[] chestSprites;
	public GameObject sparkle;
	public GameObject max;
	public Button upButton;
	public Button downButton;
	public Button maxButton;
	public GameObject handObj;
	public GameObject titleObj;
	public bool firstTime;
	[SerializeField]
	private int currentValue;
	[SerializeField]
	public int totalWager;
	[SerializeField]
	private int wagerIndex = -1;

	/// <summary>
	/// Step costs; summed in order they give wagerVisualValues (10, 20, 30, 50), and chestSprites
	/// is indexed the same way.
	/// </summary>
	private int[] wagerValues = { 10,10,10, 20 };
	private int[] wagerVisualValues = { 10,20,30, 50 };
	/// <summary>
	/// Cleared by Ok so the back key and quitting stop refunding the stake.
	/// </summary>
	private bool wagering = true;

	private Sequence titleSeq;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
        // The key's presence, not its value, decides whether the tutorial hand is shown.
        if (!PlayerPrefs.HasKey("FirstTimeWager"))
        {
        	PlayerPrefs.SetInt("FirstTimeWager", 0);
        	firstTime = true;
        }
        else
        {
        	firstTime = false;
        }
        
        // Below 10 coins no opening stake is taken, so totalWager stays 0.
        if (CurrencyManager.instance.GetNumCoins() <= 9)
        {
        	OutOfCoinsPanelScript.instance.MoveDown();
        }
        downButton.interactable = false;
        GetComponent<CanvasGroup>().alpha = 1;
        max.transform.GetComponent<RectTransform>().DOLocalMoveY(-95, 0, false);
        
        if (wagerIndex == wagerValues.Length - 1)
        {
        	sparkle.SetActive(true);
        }
        else
        {
        	sparkle.SetActive(false);
        }
        
        if (CurrencyManager.instance.GetNumCoins() > 9)
        {
        	CurrencyManager.instance.AddRemoveCurrency(-10);
        	totalWager = 10;
        }
		
		// With wagerIndex at -1 this takes the first-call branch: index 0 and no extra charge. The
		// up button is enabled unless the balance is now empty.
		DecreaseIncrease(1);

		AnimateTitle();



		AnimateChestScale();

		if(firstTime)
		{
			ShowHandIndicator();
			firstTime = false;
			PlayerPrefs.SetInt("FirstTimeWager", 1);
		}

		Preloader.instance.CheckIfAdAvailable("out_of_coins_video");
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape) && wagering)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Cancel();
			}
		}
	}

	public void Ok()
	{
		wagering = false;
		AudioManager.instance.PlayUIBackForward(1);
		// The visual value at the chosen tier equals totalWager, since both sum the same steps.
		CurrencyManager.instance.SetWager(wagerVisualValues[wagerIndex]);
		VsPanelScript.instance.StartVS();
		transform.DOLocalMoveY(-700, 1).SetEase(Ease.OutBounce);
	}

	public void Cancel()
	{
		CurrencyManager.instance.AddRemoveCurrency(totalWager);
		AudioManager.instance.PlayUIBackForward(0);
		SceneLoader.instance.GoToMainMenu();
	}

	public void DecreaseIncrease(int dir)
	{
		if (dir == -1)
		{
			AudioManager.instance.PlayUIBackForward(0);
			if (wagerIndex - 1 > 0) wagerIndex--;
			else wagerIndex = 0;
			max.transform.GetComponent<RectTransform>().DOLocalMoveY(-95, 0.3f, false);
			if (wagerIndex == 0)
			{
				CurrencyManager.instance.AddRemoveCurrency(currentValue);
				totalWager -= currentValue;
				// At tier 0 the down button is disabled, so the opening stake is not undone here.
				downButton.interactable = false;
				upButton.interactable = true;
			}
			else 
			{
				// currentValue still holds the cost of the step being undone, so it is refunded
				// before being replaced; from tier 3 (total 50) this returns 20, leaving 30.
				downButton.interactable = true;
				upButton.interactable = true;
				totalWager -= currentValue;
				CurrencyManager.instance.AddRemoveCurrency(currentValue);
				currentValue = wagerValues[wagerIndex];
			}

			if (!maxButton.interactable)
			{
				maxButton.interactable = true;
			}

			
			// Resets scale to 1 so each punch starts from the same size.
			chestImage.GetComponent<RectTransform>().DOScale(1f, 0);
			chestImage.GetComponent<RectTransform>().DOPunchScale(new Vector3(-0.25f,-0.25f, -0.25f), 0.2f, 10, 1);
		}
		else if (dir == 1)
		{
			AudioManager.instance.PlayUIBackForward(1);
			if (wagerIndex > -1)
			{
				// totalWager appears on both sides, so this tests whether the next step's cost
				// fits in the coins still held.
				if (wagerIndex + 1 != wagerValues.Length && totalWager + wagerValues[wagerIndex+1] <= CurrencyManager.instance.GetNumCoins() + totalWager)
				{
					if(wagerIndex + 1 < wagerValues.Length) wagerIndex++;
					else wagerIndex = wagerValues.Length - 1;

					// Top tier reached, or no coins left, so up is disabled and the max marker
					// slides in.
					if(wagerIndex == wagerValues.Length - 1 || totalWager == CurrencyManager.instance.GetNumCoins() + totalWager){
						max.transform.GetComponent<RectTransform>().DOLocalMoveY(-140, 0.3f, false);
						upButton.interactable = false;
						currentValue = wagerValues[wagerIndex];
						CurrencyManager.instance.AddRemoveCurrency(-currentValue);
						totalWager += currentValue;
					}
					else if(totalWager + wagerValues[wagerIndex] + wagerValues[wagerIndex+1] <= CurrencyManager.instance.GetNumCoins() + totalWager)
					{
						// Reached when the step after this one would still fit. Trace: with 25
						// held at tier 0, the step to tier 1 passes (10+10 ≤ 25) and leaves 15.
						// The next press reaches tier 2, but 10+20 > 15, so the else branch
						// disables up.
						upButton.interactable = true;
						downButton.interactable = true;
						currentValue = wagerValues[wagerIndex];
						CurrencyManager.instance.AddRemoveCurrency(-currentValue);
						totalWager += currentValue;				
					}
					else{
						currentValue = wagerValues[wagerIndex];
						CurrencyManager.instance.AddRemoveCurrency(-currentValue);
						upButton.interactable = false;
						downButton.interactable = true;
						max.transform.GetComponent<RectTransform>().DOLocalMoveY(-140, 0.3f, false);
						totalWager += currentValue;
					}
				}
				else
				{
					// Next step is unaffordable or past the top: nothing is charged and up is
					// disabled.
					upButton.interactable = false;
					max.transform.GetComponent<RectTransform>().DOLocalMoveY(-140, 0.3f, false);
				}
				

				chestImage.GetComponent<RectTransform>().DOScale(1f, 0);
				chestImage.GetComponent<RectTransform>().DOPunchScale(new Vector3(0.25f,0.25f, 0.25f), 0.2f, 10, 1);

			}
			else
			{
				// Start already charged tier 0's 10 coins, so nothing is deducted here.
				wagerIndex = 0;
				if (totalWager == CurrencyManager.instance.GetNumCoins() + totalWager)
				{
					max.transform.GetComponent<RectTransform>().DOLocalMoveY(-140, 0.3f, false);
					upButton.interactable = false;
					downButton.interactable = false;
				}
				else
				{
					upButton.interactable = true;
					downButton.interactable = false;
				}
			}
			
			
		}

		if (wagerIndex > 1)
		{
			sparkle.SetActive(true);
		}
		else
		{
			sparkle.SetActive(false);
		}

		// Keeps currentValue, label and chest sprite in step with whatever index the branches
		// left.
		currentValue = wagerValues[wagerIndex];
		valueText.text = wagerVisualValues[wagerIndex].ToString("00");
		chestImage.sprite = chestSprites[wagerIndex];


	}

	void OnApplicationQuit()
	{
		if (wagering)
		{
			// Returns staked coins if the app closes before Ok.
			CurrencyManager.instance.AddRemoveCurrency(totalWager);
		}
	}

	public void setWagerToMax()
	{
		// Refunds first so the tier is chosen from the full balance; 35 held plus 10 staked gives
		// 45, so tier 2 is taken and 15 remain.
		CurrencyManager.instance.AddRemoveCurrency(totalWager);
		maxButton.interactable = false;
		if (CurrencyManager.instance.GetNumCoins() >= 50)
		{
			wagerIndex = 3;
			currentValue = wagerValues[3];
			CurrencyManager.instance.AddRemoveCurrency(-50);
			upButton.interactable = false;
			downButton.interactable = true;
			totalWager = 50;
			if (wagerIndex > 1)
			{
				sparkle.SetActive(true);
			}
			else
			{
				sparkle.SetActive(false);
			}

			currentValue = wagerValues[wagerIndex];
			valueText.text = wagerVisualValues[wagerIndex].ToString("00");
			chestImage.sprite = chestSprites[wagerIndex];
		}
		else if (CurrencyManager.instance.GetNumCoins() >= 30 && CurrencyManager.instance.GetNumCoins() < 50)
		{
			wagerIndex = 2;
			currentValue = wagerValues[2];
			CurrencyManager.instance.AddRemoveCurrency(-30);
			upButton.interactable = true;
			downButton.interactable = true;
			totalWager = 30;
			if (wagerIndex > 1)
			{
				sparkle.SetActive(true);
			}
			else
			{
				sparkle.SetActive(false);
			}

			currentValue = wagerValues[wagerIndex];
			valueText.text = wagerVisualValues[wagerIndex].ToString("00");
			chestImage.sprite = chestSprites[wagerIndex];
		}
		else if (CurrencyManager.instance.GetNumCoins() >= 20 && CurrencyManager.instance.GetNumCoins() < 30)
		{
			wagerIndex = 1;
			currentValue = wagerValues[1];
			CurrencyManager.instance.AddRemoveCurrency(-20);
			upButton.interactable = true;
			downButton.interactable = true;
			totalWager = 20;
			if (wagerIndex > 1)
			{
				sparkle.SetActive(true);
			}
			else
			{
				sparkle.SetActive(false);
			}

			currentValue = wagerValues[wagerIndex];
			valueText.text = wagerVisualValues[wagerIndex].ToString("00");
			chestImage.sprite = chestSprites[wagerIndex];
		}
		else
		{
			// No tier of 20 or more fits, so the refunded stake is taken again and the index is
			// left unchanged.
			CurrencyManager.instance.AddRemoveCurrency(-totalWager);
		}

	}

	private void ShowHandIndicator()
	{
		handObj.SetActive(true);
		// Relative yoyo loop bobs the hand 15 units and back without end.
		handObj.GetComponent<RectTransform>().DOAnchorPosY(-15, 0.5f, false).SetRelative().SetLoops(-1, LoopType.Yoyo);		
	}	

	private void AnimateTitle()
	{
		Sequence animation = DOTween.Sequence();
		// Punch rotation, punch scale, a one-second pause, then restart, repeated without end.
		animation.Append(titleObj.transform.DOPunchRotation(new Vector3(0,0,2), 0.25f, 15, 2))
				 .Append(titleObj.transform.DOPunchScale(new Vector3(0.05f,0.05f,0.05f), 0.25f, 10, 1))
					.AppendInterval(1)
					.SetLoops(-1, LoopType.Restart);
		animation.Play();
	}

	private void AnimateChestScale()
	{
		chestImage.GetComponent<RectTransform>().DOScale(new Vector3(0.95f, 0.95f, 0.95f), 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	
}
