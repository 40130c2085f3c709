/*
 * Runs the end-of-match screen. SetLoseWin takes 0 (loss), 1 (win) or 2 (draw) and does the rest
 * in one pass: it colours the texts, updates the win and loss totals and achievements, and pays
 * the bonus. It also sets the reward-video offer, slides the panel in, and triggers ads and the
 * rate prompt. The panel's status and refundAmount fields carry that result over to
 * PressVideoWatch, DoubleWins and ReduceLosses, so those must only run after SetLoseWin. Update
 * keeps the coin readout live and spins the win beam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using SA.Common.Pattern;

public class EndGamePanelScript : MonoBehaviour {


	public Text playerNameText;
	public Text opponentNameText;

	public Text playerScoreText;
	public Text opponentScoreText;

	public Text BetValueText;
	public Text BonusValueText;

	public Text coinsText;

	public Image topImage;
	public Image endBeam;

	public Sprite[] loseWinSprites;

	public GameObject coinImage;
	public GameObject coinsFrom;
	public GameObject spark;
	public GameObject gatchaPanel;

	public Text triviaText;
	public GameObject gatchaButton;

	public GameObject videoButton;

	public GameObject gameCoin;

	public int coins;

	public int lossOrWin;

	public float duration;

	public float refundPerc;
	public int refundAmount;

	public int status = 0;

	public static EndGamePanelScript instance;

	/// <summary>
	/// Counter that drives the rate prompt: 0 means the player has reviewed and counting stops. Any
	/// other value rises by one per finished match.
	/// </summary>
	public int hasRated;

	bool beamRot = false;
	// Use this for initialization
	void Awake(){
		instance = this;
		// The panel stays fully opaque and is hidden by moving it, not by fading it.
		transform.GetComponent<CanvasGroup> ().alpha = 1;
		beamRot = false;
	}
	void Start () {
		// Snaps the panel offscreen at startup with a zero-length move.
		HideShow (0);

		if (PlayerPrefs.HasKey ("hasRated")) {
			hasRated = PlayerPrefs.GetInt ("hasRated");
		} else {
			// The first run starts the counter at 5, so the first finished match already reaches
			// 6.
			PlayerPrefs.SetInt ("hasRated", 5);
			hasRated = 5;
		}
	}
	void Update(){
		if (beamRot) {
			// Spins half a degree per frame, so the speed follows the frame rate.
			endBeam.rectTransform.Rotate(Vector3.forward*0.5f);
		}

		// Refreshed every frame, so any payout made after SetLoseWin appears without an explicit
		// update.
		coinsText.text = CurrencyManager.instance.GetNumCoins ().ToString ();
	}

	/// <summary>
	/// dir -1 slides the panel up over one second, 1 fades out the game panel and slides this one
	/// down to y 0, and 0 jumps it offscreen instantly.
	/// </summary>
	public void HideShow(int dir){
		if (dir == -1) {
			transform.DOLocalMoveY (600,1);
		} else if (dir == 1) {
			GameScenePanelManager.instance.GamePanel.transform.GetComponent<CanvasGroup> ().DOFade (0, 0.2f);
			transform.DOLocalMoveY (0,1);
		} else if (dir == 0) {
			transform.DOLocalMoveY (600,0);
		}
	}

	public void SetLoseWin(int loseWin){
		lossOrWin = loseWin;

		// loseWin indexes loseWinSprites directly, so the array needs an entry for each result
		// that is passed, 0 to 2 for a draw.
		topImage.sprite = loseWinSprites [loseWin];

		PlayerController.instance.inventoryParents[0].parent.gameObject.SetActive (false);
		OpponentController.instance.inventoryParents[0].parent.gameObject.SetActive (false);
		if (loseWin == 0) {
			playerNameText.color = playerScoreText.color = BetValueText.color = BonusValueText.color = 
				ColorConverter.RGBToFloat (223, 98, 117);
			opponentScoreText.color = opponentNameText.color = ColorConverter.RGBToFloat (131, 194, 231);
			// Totals are bumped before the achievement call. A loss passes 1 and a win passes 0 to
			// the achievement method.
			CurrencyManager.instance.totalLoss += 1;

			UnlockWinLoseAchievementsAndroid (1);
			status = 0;
		} else  if (loseWin == 1) {
			spark.SetActive (true);
			playerNameText.color = playerScoreText.color = BetValueText.color = BonusValueText.color =
				ColorConverter.RGBToFloat (131, 194, 231);
			opponentScoreText.color = opponentNameText.color = ColorConverter.RGBToFloat (223, 98, 117);
			CurrencyManager.instance.totalWins += 1;

			UnlockWinLoseAchievementsAndroid (0);
			status = 1;
			EndBeam ();
		} else if (loseWin == 2) {
			opponentNameText.color = opponentScoreText.color = playerNameText.color = playerScoreText.color = BetValueText.color = BonusValueText.color =
				ColorConverter.RGBToFloat (131, 194, 231);

			// A draw changes no win or loss total and unlocks no achievement.
			status = 2;
		}

		// SetBet and SetBonus read the wager before AddLoseWin is called with the same result.
		SetBet (loseWin);
		SetBonus (loseWin);

		CurrencyManager.instance.AddLoseWin (loseWin);

		HideShow(1);
		SetNames ();
		SetScores ();
		SetVideoButton (loseWin);

		gatchaPanel.GetComponent<GatchaScript> ().ReadyGatcha ();

		videoButton.transform.DOScale (new Vector3 (0.96f, 0.96f, 0.96f), 0.75f).SetLoops (-1,LoopType.Yoyo);

		topImage.GetComponent<RectTransform> ().DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 0.25f).SetLoops (-1, LoopType.Yoyo);

		FlyCoinsScript.instance.setupFlyCoin (FlyCoinsScript.instance.origin.transform, FlyCoinsScript.instance.target.transform);

		SetTrivia ();

		// Every second or later match shows an interstitial and restarts the game count.
		if (Preloader.instance.gameNum >= 2) {
			Preloader.instance.ShowInterstitial ("exit_endgamescreen_interstitial");
			Preloader.instance.mustShowVideo = true;
			Preloader.instance.gameNum = 0;
		}

		gameCoin.SetActive (false);

		// Trace: the counter starts at 5 and becomes 6 after one match. A win then resets it to 1
		// and shows the prompt. The next prompt needs five more matches and a win.
		if (hasRated != 0) {
			hasRated += 1;
			PlayerPrefs.SetInt ("hasRated", hasRated);
			if (hasRated >= 6 && loseWin == 1) {
				ReviewReminder ();
				Preloader.instance.ShowRatePopUp ();
			}
		}
		Preloader.instance.HideBanner();
		// The banner is hidden now and shown again one second later through Invoke.
		Invoke ("ShowLocalBanner",1f);
		Preloader.instance.CheckIfAdAvailable("new_spin_gacha");
	}

	void UnlockWinLoseAchievementsIOS()
	{
		// The loss check stands apart from the win chain. Win unlocks fire only on the exact
		// counts 1, 10, 50, 100 and 500, so a count that skips past one of these never unlocks it.
		if (CurrencyManager.instance.totalLoss > 0 && CurrencyManager.instance.totalLoss < 10) {
			Preloader.instance.UnlockFirstLose (); 
		} if (CurrencyManager.instance.totalWins == 1) {
			Preloader.instance.UnlockFirstWin ();
		} else if (CurrencyManager.instance.totalWins == 10) {
			Preloader.instance.Unlock10Wins ();
		}	else if (CurrencyManager.instance.totalWins == 50) {
			Preloader.instance.Unlock50Wins ();
		}	else if (CurrencyManager.instance.totalWins == 100) {
			Preloader.instance.Unlock100Wins ();
		}	else if (CurrencyManager.instance.totalWins == 500) {
			Preloader.instance.Unlock500Wins ();
		}
	}
	void UnlockWinLoseAchievementsIOS(int which){
		if (which == 0) {
			Social.ReportProgress ("towersplit_5.11", 2, (bool success) => {
			});
			Social.ReportProgress ("towersplit_5.1", 13, (bool success) => {
			});
			Social.ReportProgress ("towersplit_5.1", 14, (bool success) => {
			});
			Social.ReportProgress ("towersplit_5.1", 15, (bool success) => {
			});
			Social.ReportProgress ("towersplit_5.1", 16, (bool success) => {
			});
		} else {
			Social.ReportProgress ("towersplit_5.12", 1, (bool success) => {
			});
		}
	}
	/// <summary>
	/// which 0 (a win) raises five counters and any other value raises one. The step size is the
	/// second argument.
	/// </summary>
	void UnlockWinLoseAchievementsAndroid(int which){
		if (which == 0) {
			
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_1", 2);
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_2", 1);
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_3", 1);
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_4", 1);
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_5", 1);

		} else {
			GooglePlayManager.Instance.IncrementAchievementById ("YOUR_ACHIEVEMENT_ID_6", 2);
		}
	}


	/// <summary>
	/// Setting 0 stops the counter in SetLoseWin permanently.
	/// </summary>
	public void ReviewDone(){
		hasRated = 0;
		PlayerPrefs.SetInt("hasRated", 0);
	}
	/// <summary>
	/// Setting 1 restarts the count, so reaching 6 takes five more matches.
	/// </summary>
	public void ReviewReminder(){
		hasRated = 1;
		PlayerPrefs.SetInt("hasRated", 1);
	}

	void SetNames(){
		playerNameText.text = PlayerController.instance.nameText.text;
		opponentNameText.text = OpponentController.instance.nameText.text;
	}

	void SetScores(){
		playerScoreText.text = ScoreManager.instance.scores [0].ToString ("00");
		opponentScoreText.text = ScoreManager.instance.scores [1].ToString ("00");
	}

	void SetBet(int loseWin){
		if (loseWin == 0) {
			// An empty format string gives the default integer text, e.g. "Bet -25".
			BetValueText.text = "Bet -" + CurrencyManager.instance.GetWagerAmount ().ToString(string.Empty);
		} else if (loseWin == 1) {
			BetValueText.text = "Bet +" + CurrencyManager.instance.GetWagerAmountWithMult ().ToString(string.Empty);
		} else if (loseWin == 2) {
			BetValueText.text = "Bet + 0";
		}
	}

	void SetBonus(int loseWin){
		if (loseWin == 0) {
			// A losing player gets a consolation coin only when the wager was above 1.
			if (CurrencyManager.instance.GetWagerAmount () > 1) {
				//Bonus ++ -->> 1 coins
				BonusValueText.text = "Bonus +1";
				CurrencyManager.instance.AddRemoveCurrency (1);
				FlyCoinsScript.instance.startCoroutineCoins (1);
			} else {
				//Bonus ++ -->> 0 coins
				BonusValueText.text = "Bonus +0";
				CurrencyManager.instance.AddRemoveCurrency (0);
				FlyCoinsScript.instance.startCoroutineCoins (0);
			}	
		} else if (loseWin == 1) {
			// Integer division, so a score of 37 pays 9 and any score below 4 pays 0.
			BonusValueText.text = "Bonus +" + ScoreManager.instance.scores [0]/4;
			CurrencyManager.instance.AddRemoveCurrency (ScoreManager.instance.scores [0]/4);
			FlyCoinsScript.instance.startCoroutineCoins (CurrencyManager.instance.GetWagerAmount ()/4);
		} else if (loseWin == 2) {
			BonusValueText.text = "Bonus +" + ScoreManager.instance.scores [0] / 4;
			CurrencyManager.instance.AddRemoveCurrency (ScoreManager.instance.scores [0] / 4);
			FlyCoinsScript.instance.startCoroutineCoins (4);
		}
	}


	public void SetCoins(int fromAmount){
		int target = CurrencyManager.instance.GetNumCoins ();
		// Starts the displayed count fromAmount below the current balance and counts it up to the
		// balance.
		coins = target - fromAmount;

		StartCoroutine (CountTo (target));
	}

	public void GoHome(){
		AudioManager.instance.PlayUIBackForward (1);
		SceneLoader.instance.GoToMainMenu ();
	}

	public void Replay(){
		AudioManager.instance.PlayUIBackForward (1);
		SceneLoader.instance.GoToGame ();
	}

	public void GoShop(){
		gatchaPanel.SetActive (true);
		gatchaPanel.GetComponent<RectTransform>().DOAnchorPosY(-5,1).SetEase(Ease.OutBounce);
		AudioManager.instance.PlayUIBackForward (1);
	}

	IEnumerator CountTo (int target)
	{
		int start = coins;
		// Linear count over duration seconds. For example, start 100, target 200 and duration 2
		// give 125 at 0.5 seconds. If duration is 0 or less, the loop is skipped and the count
		// jumps straight to the target.
		for (float timer = 0; timer < duration; timer += Time.deltaTime)
		{
			float progress = timer / duration; 
			coins = (int)Mathf.Lerp (start, target, progress);
			yield return null;
		}
		coins = target;
	}

	void SetTrivia(){
		// The integer overload excludes 6, giving 0..5, so the final else covers case 5.
		int random = UnityEngine.Random.Range (0, 6);

		if (random == 0) {
			triviaText.text = "Did you know? \n You've split " + CurrencyManager.instance.totalSplits.ToString () + " cubes in total!";
		} else if (random == 1) {
			triviaText.text = "Did you know? \n You've split " + GameManager.instance.splitsThisGame.ToString () + " cubes this game!";
		} else if (random == 2) {
			if (CurrencyManager.instance.totalLoss == 0) {
				triviaText.text = "Did you know? \n You have never lost a game!";
			} else {
				triviaText.text = "Did you know? \n You've lost " + CurrencyManager.instance.totalLoss.ToString () + " games in total!";
			}
		} else if (random == 3) {
			if (CurrencyManager.instance.totalWins == 0) {
				triviaText.text = "Did you know? \n You have never won a game!";
			} else {
				triviaText.text = "Did you know? \n You've won " + CurrencyManager.instance.totalWins.ToString () + " games!";
			}
		} else if (random == 4) {
			triviaText.text = "Did you know? \n Your longest combo is " + CurrencyManager.instance.longestCombo.ToString () + " cubes!";
		} else {
			triviaText.text = "Did you know? \n You've bought " + ScoreManager.instance.superCubePlayed.ToString () + " Supercubes!";
		}
	}

	void SetVideoButton(int loseWin){
		if (loseWin == 0) {
			// Worked case: a wager of 40 with a perc of 0.73 gives 29.2, which rounds to a refund
			// of 29. This value is stored for ReduceLosses.
			refundPerc = UnityEngine.Random.Range (0.5f, 1f);

			refundAmount = Mathf.RoundToInt (CurrencyManager.instance.GetWagerAmount () * refundPerc);
			videoButton.GetComponentInChildren<Text> ().text = refundAmount.ToString ();
			// refund test -->> wager amount * [0.5,1]
		} else if (loseWin == 1) {
			//Bet amnt + Score/4 -->> Victory test
			int amount = CurrencyManager.instance.GetWagerAmountWithMult () + Mathf.RoundToInt (ScoreManager.instance.scores [0] / 4);
			videoButton.GetComponentInChildren<Text> ().text = amount.ToString ();
		} else {
			
			// A draw has no offer, so the button is made invisible, blank and unclickable.
			videoButton.GetComponent<Image> ().color = new Color (0,0,0,0);
			videoButton.transform.GetChild (0).GetComponent<Text> ().text = string.Empty;

			videoButton.GetComponent<Button> ().interactable = false;
		}
	}

	public void PressVideoWatch(){
		// status comes from SetLoseWin. With 2 (a draw), no video is requested but the button is
		// still disabled.
		if (status == 0) {
			Preloader.instance.ShowRewardedVideo ("reduce_coins_lost");
		} else if (status == 1) {
			Preloader.instance.ShowRewardedVideo ("double_coins_won");
		}

		videoButton.GetComponent<Button> ().interactable = false;
		videoButton.GetComponentInChildren<Text> ().color = Color.grey;
	}

	public void DoubleWins(){
		// Recomputes the same amount that SetVideoButton showed on the win label.
		int amount = CurrencyManager.instance.GetWagerAmountWithMult () + Mathf.RoundToInt (ScoreManager.instance.scores [0] / 4);

		print (amount);

		CurrencyManager.instance.AddRemoveCurrency (amount);

		AudioManager.instance.PlayRandom (2);

		videoButton.GetComponent<Button> ().interactable = false;
		//get all the bets and wins and double it up
		if (RewardFeedback.instance != null) {
			RewardFeedback.instance.SpawnRewardFeedback (0, amount);
		}
	}

	public void ReduceLosses(){
		// Pays the refund that SetVideoButton rolled for this match.
		CurrencyManager.instance.AddRemoveCurrency(refundAmount);

		AudioManager.instance.PlayRandom (2);

		videoButton.GetComponent<Button> ().interactable = false;
		//get refunded the money you were supposed to pay


		if (RewardFeedback.instance != null) {
			RewardFeedback.instance.SpawnRewardFeedback (0, refundAmount);
		}
	}

	void EndBeam(){
		endBeam.gameObject.SetActive (true);
		beamRot = true;
		// Starts the beam pulse, and beamRot lets Update rotate it from now on.
		endBeam.GetComponent<RectTransform> ().DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 0.5f).SetLoops (-1, LoopType.Yoyo);
	}


	void ShowLocalBanner()
	{
		Preloader.instance.ShowBanner ("end_game_screen_banner");
	}
}
