/*
 * Drives a scripted tutorial match against a fixed opponent: a consent prompt on the first run, a
 * VS intro, then a chain of instruction cards, each paired with an animated pointing hand. Each
 * card slides to anchored Y 0 to show and back to 550 to hide, while the hand moves to a spot and
 * loops a tap or drag coroutine. The public Tap methods and LetGo move the tutorial forward: they
 * stop the running loops with StopAllCoroutines and start the next step. The tutStage field
 * records the current step so that StopHandAtEnd and LetGo can react to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialScript : MonoBehaviour {

	public Text playerNameText;
	public Text opponentNameText;
	public GameObject vsPanel;
	public GameObject vsPanelplayerNamePanel;
	public GameObject vsPanelopponentNamePanel;
	public GameObject gamePanel;
	public GameObject HandImage;
	public GameObject TapIndicator;
	public GameObject arrowImage;
	public Sprite[] handSprites;
	public Sprite buy16Sprite;

	public GameObject onePointImage;
	public GameObject threePointImage;
	public GameObject getCubeImage;
	public GameObject doneImage;
	public GameObject introImage;
	public GameObject niceImage;
	public GameObject welldoneImage;
	public GameObject promptPanel;

	/// <summary>
	/// Step marker read by StopHandAtEnd and LetGo: 1 after the one-point card, 2 after the
	/// three-point card, 3 once RandomizeTutorial runs, 4 at ReadyTutorial.
	/// </summary>
	public int tutStage = 0;

	public Button superCubeButton;

	public GameObject superCubePanel;
	public GameObject superCubeImage;

	/// <summary>
	/// Set in Awake so the tutorial can be reached without a reference; a second instance would
	/// replace it.
	/// </summary>
	public static TutorialScript instance;

	/// <summary>
	/// True while the consent prompt is up at start; it keeps Start from launching the intro, which
	/// PressAccept starts instead.
	/// </summary>
	public bool firstTime = false;

	void Awake () {
		instance = this;
	}

	void Start () {
		// A missing key and a stored 0 both mean consent has not been accepted, so the prompt
		// shows; only PressAccept writes 1.
		if(!PlayerPrefs.HasKey("Prompt")){
			PlayerPrefs.SetInt("Prompt",0);
			PromptAndroid();
			firstTime = true;
		}else{
			if(PlayerPrefs.GetInt("Prompt") == 0){
				PromptAndroid();
				firstTime = true;
			}else{
				firstTime = false;
			}
		}

		playerNameText.text = "You";
		opponentNameText.text = "Tutorial";
		vsPanelplayerNamePanel.GetComponentInChildren<Text>().text = "You";
		vsPanelopponentNamePanel.GetComponentInChildren<Text>().text = "Tutorial";

		// While the prompt is up, these three setup steps wait for PressAccept, which runs the
		// same three.
		if(!firstTime){
			PutEverythingUp();
			ShowVS();
			PlayerController.instance.randomizeButton.interactable = false;
		}
		// Written on every start, whether or not the prompt has been accepted.
		PlayerPrefsX.SetBool("PlayerTutorial",true);
	}

	/// <summary>
	/// Snaps every element to its starting state with zero-duration tweens: the cards and the VS
	/// panel go off-screen at anchored Y 550, the name panels to X -360 and 360, and the game panel
	/// is hidden. The hand is set unrotated at its resting spot, showing the idle sprite.
	/// </summary>
	void PutEverythingUp(){
		HandImage.transform.DOLocalRotate(new Vector3(0,0,0),0);
		niceImage.GetComponent<Image>().DOFade(0,0);
		welldoneImage.GetComponent<Image>().DOFade(0,0);

		niceImage.SetActive(false);
		welldoneImage.SetActive(false);

		vsPanel.GetComponent<CanvasGroup>().alpha = 1;
		gamePanel.GetComponent<CanvasGroup>().alpha = 0;
		vsPanel.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		vsPanelplayerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-360f,0);
		vsPanelopponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(360f,0);

		onePointImage.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		threePointImage.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		getCubeImage.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		doneImage.GetComponent<RectTransform>().DOAnchorPosY(550f,0);
		introImage.GetComponent<RectTransform>().DOAnchorPosY(550f,0);

		HandImage.transform.DOLocalMove(new Vector3(250,-200,0),0);

		HideShowTap(false);
	}

	void ShowVS(){
		StartCoroutine(ShowVSCo());
	}

	/// <summary>
	/// Drops the panel in over 1s and slides the names to -25 and 25. After a 2s hold they cross
	/// past each other to 360 and -360, the panel lifts away, and the intro card follows 0.75s
	/// later. The VS sound waits for the drop's OnComplete.
	/// </summary>
	IEnumerator ShowVSCo(){
		yield return new WaitForSeconds(1);
		vsPanel.GetComponent<RectTransform>().DOAnchorPosY(0f,1f).SetEase(Ease.OutBack).OnComplete(()=>{
			//This is where you play the VS sound.
			AudioManager.instance.PlayVS();
		});
		yield return new WaitForSeconds(0.5f);
		vsPanelplayerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-25f,1.5f).SetEase(Ease.OutBack);
		vsPanelopponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(25f,1.5f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(2f);
		vsPanelplayerNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(360f,0.5f).SetEase(Ease.InBack);
		vsPanelopponentNamePanel.transform.GetComponent<RectTransform>().DOAnchorPosX(-360f,0.5f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.5f);
		vsPanel.GetComponent<RectTransform>().DOAnchorPosY(550f,0.5f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.75f);
		IntroTutorial();
	}

	/// <summary>
	/// True shows the tap indicator and handSprites[1]; false hides it and uses handSprites[0]. The
	/// array therefore needs at least two sprites.
	/// </summary>
	void HideShowTap(bool hideShow){
		TapIndicator.SetActive(hideShow);
		if(!hideShow){
			HandImage.GetComponent<Image>().sprite = handSprites[0];
		}else{
			HandImage.GetComponent<Image>().sprite = handSprites[1];
		}
	}

	/// <summary>
	/// Blinks the tap every 0.3s forever; only StopAllCoroutines ends it.
	/// </summary>
	IEnumerator TapHandCo(){
		while(true){
			HideShowTap(true);
			yield return new WaitForSeconds(0.3f);
			HideShowTap(false);
			yield return new WaitForSeconds(0.3f);
		}
	}

	void IntroTutorial(){
		introImage.GetComponent<RectTransform>().DOAnchorPosY(0,0.5f);
		HandImage.transform.DOLocalMove(new Vector3(110,-170,0),0.5f).OnComplete(()=>{
			StartCoroutine(TapHandCo());
		});
	}

	/// <summary>
	/// The intro's tap loop keeps running here; the StopAllCoroutines in TapOnePoint ends it.
	/// </summary>
	public void TapIntro(){
		introImage.GetComponent<RectTransform>().DOAnchorPosY(550,0.5f);
		OnePointTutorial();
	}

	void OnePointTutorial(){
		onePointImage.GetComponent<RectTransform>().DOAnchorPosY(0,0.5f);
		HandImage.transform.DOLocalMove(new Vector3(110,-150,0),0.5f).OnComplete(()=>{
			StartCoroutine(TapHandCo());
		});
	}

	/// <summary>
	/// Stage 2 holds only briefly, because ReadyTutorial immediately overwrites it with 4.
	/// </summary>
	public void SuperCubeTutorial(){
		tutStage = 2;
		ReadyTutorial();
	}

	/// <summary>
	/// Stopping coroutines first leaves only the hover loop that RandomizeTutorial starts.
	/// </summary>
	public void tapSuperCube(){
		getCubeImage.GetComponent<RectTransform>().DOAnchorPosY(550,0.5f);
		StopAllCoroutines();
		PlayerController.instance.randomizeButton.gameObject.SetActive(true);
		RandomizeTutorial();
	}

	/// <summary>
	/// Spawns the board, fades in the game panel and sets stage 1; the drag demo starts only once
	/// the card has slid away.
	/// </summary>
	public void TapOnePoint(){
		GameManager.instance.TutorialSpawnEverything();
		gamePanel.GetComponent<CanvasGroup>().DOFade(1,0.25f);
		tutStage = 1;
		StopAllCoroutines();
		onePointImage.GetComponent<RectTransform>().DOAnchorPosY(550,0.5f).OnComplete(()=>{
			AnimateOnePoint();
		});
		HideShowTap(false);
	}

	public void AnimateOnePoint(){
		StartCoroutine(AnimateOnePointCo());
	}

	/// <summary>
	/// Enables dragging, then loops a drag demo. The hand moves to the start point, presses, slides
	/// to (-40,-20) over 1s, releases and pauses, for a cycle of 0.5+0.2+1+0.5 = 2.2s.
	/// </summary>
	IEnumerator AnimateOnePointCo(){
		PlayerController.instance.canDrag = true;
		while(true){
			HandImage.transform.DOLocalMove(new Vector3(-30,-250,0),0.5f);
			yield return new WaitForSeconds(0.5f);
			HideShowTap(true);
			yield return new WaitForSeconds(0.2f);
			HandImage.transform.DOLocalMove(new Vector3(-40,-20,0),1f);
			yield return new WaitForSeconds(1f);
			HideShowTap(false);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Flips the hand 180° and bobs it at the randomize button. Stage 3 makes StopHandAtEnd and
	/// LetGo use their later behaviour and the well-done message.
	/// </summary>
	public void RandomizeTutorial(){
		HideShowTap(false);
		HandImage.transform.DOLocalRotate(new Vector3(0,0,180),0.5f);
		HandImage.transform.DOLocalMove(new Vector3(120,-90,0),0.5f).OnComplete(()=>{
			StartCoroutine(AnimateRandomizeHoverCo());
		});
		PlayerController.instance.randomizeButton.interactable = true;
		tutStage = 3;
		Debug.Log("RandomizeTutorial");
	}

	public void SkipSuperTut(){
		RandomizeTutorialNext();
	}

	/// <summary>
	/// The super-cube drag demo starts only once the hand has turned upright again.
	/// </summary>
	public void TapRandomize(){
		StopAllCoroutines();
		HandImage.transform.DOLocalRotate(new Vector3(0,0,0),0.5f).OnComplete(()=>{
			StartCoroutine(AnimateSuperCubeCo());
		});
		Debug.Log("TapRandomize");
	}

	/// <summary>
	/// overrideSprite shows buy16Sprite on the button without changing its assigned sprite.
	/// </summary>
	public void RandomizeTutorialNext(){
		HandImage.transform.DOLocalMove(new Vector3(50,-160,0),0.5f).OnComplete(()=>{
			StartCoroutine(AnimateRandomizeCo());
		});
		Debug.Log("RandomizeTutorialNext");
		superCubeButton.image.overrideSprite = buy16Sprite;
	}

	IEnumerator AnimateSuperCo(){
		while(true){
			HandImage.transform.DOLocalMoveY(-50,0.5f).SetRelative(true);
			yield return new WaitForSeconds(0.5f);
			HandImage.transform.DOLocalMoveY(50,0.5f).SetRelative(true);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Bobs the hand 50 units down and back each second; SetRelative makes each move an offset from
	/// the current spot, so the hand keeps returning to where it started.
	/// </summary>
	IEnumerator AnimateRandomizeHoverCo(){
		while(true){
			HandImage.transform.DOLocalMoveY(-50,0.5f).SetRelative(true);
			yield return new WaitForSeconds(0.5f);
			HandImage.transform.DOLocalMoveY(50,0.5f).SetRelative(true);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// The hand stays still and blinks the tap sprite every 0.5s.
	/// </summary>
	IEnumerator AnimateRandomizeCo(){
		PlayerController.instance.canDrag = true;
		while(true){
			yield return new WaitForSeconds(0.5f);
			HideShowTap(true);
			yield return new WaitForSeconds(0.5f);
			HideShowTap(false);
		}
	}

	public void ThreePointTutorial(){
		threePointImage.GetComponent<RectTransform>().DOAnchorPosY(0,0.5f);
		HandImage.transform.DOLocalMove(new Vector3(120,-160,0),0.5f).OnComplete(()=>{
			StartCoroutine(TapHandCo());
		});
	}

	/// <summary>
	/// Stage 2 makes a later LetGo hide getCubeImage and stop the loops.
	/// </summary>
	public void TapThreePoint(){
		tutStage = 2;
		StopAllCoroutines();
		threePointImage.GetComponent<RectTransform>().DOAnchorPosY(550,0.5f).OnComplete(()=>{
			AnimateThreePoint();
		});
		HideShowTap(false);
	}

	public void AnimateThreePoint(){
		StartCoroutine(AnimateThreePointCo());
	}

	/// <summary>
	/// Same 2.2s drag cycle as the one-point demo, running from (70,-250) to (-60,-20).
	/// </summary>
	IEnumerator AnimateThreePointCo(){
		PlayerController.instance.canDrag = true;
		while(true){
			HandImage.transform.DOLocalMove(new Vector3(70,-250,0),0.5f);
			yield return new WaitForSeconds(0.5f);
			HideShowTap(true);
			yield return new WaitForSeconds(0.2f);
			HandImage.transform.DOLocalMove(new Vector3(-60,-20,0),1f);
			yield return new WaitForSeconds(1f);
			HideShowTap(false);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Same 2.2s cycle as the three-point demo, but it ends at (-60,-90).
	/// </summary>
	IEnumerator AnimateSuperCubeCo(){
		PlayerController.instance.canDrag = true;
		while(true){
			HandImage.transform.DOLocalMove(new Vector3(70,-250,0),0.5f);
			yield return new WaitForSeconds(0.5f);
			HideShowTap(true);
			yield return new WaitForSeconds(0.2f);
			HandImage.transform.DOLocalMove(new Vector3(-60,-90,0),1f);
			yield return new WaitForSeconds(1f);
			HideShowTap(false);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Records PlayedTutorial as soon as the final card shows.
	/// </summary>
	public void ReadyTutorial(){
		tutStage = 4;
		PlayerPrefsX.SetBool("PlayedTutorial",true);
		doneImage.GetComponent<RectTransform>().DOAnchorPosY(0,0.5f);
		HandImage.transform.DOLocalMove(new Vector3(65,-90,0),0.5f).OnComplete(()=>{
			StartCoroutine(TapHandCo());
		});
	}

	/// <summary>
	/// Acts only at stages 1 and 3. It ends the demo loop, uses DOKill to cut any hand tween
	/// mid-flight, and parks the hand at a fixed spot for that stage.
	/// </summary>
	public void StopHandAtEnd(){
		if(tutStage == 1){
			StopAllCoroutines();
			HandImage.transform.DOKill();
			HandImage.transform.DOLocalMove(new Vector3(-40,-20,0),0.3f);
			HideShowTap(false);
		}
		if(tutStage == 3){
			StopAllCoroutines();
			HandImage.transform.DOKill();
			HandImage.transform.DOLocalMove(new Vector3(90,-70,0),0.3f);
			HideShowTap(false);
		}
	}

	/// <summary>
	/// The hand always drops 400 units below its current spot. At stages 1 and 3 the message
	/// appears after 1.6s, then fades over 1s while rising 100 units, and is deactivated. Stage 2
	/// instead hides the cube card and stops the loops.
	/// </summary>
	public void LetGo(){
		HandImage.transform.DOLocalMove(new Vector3(0,-400,0),0.5f).SetRelative(true);
		if(tutStage == 1){
			niceImage.SetActive(true);
			niceImage.GetComponent<Image>().DOFade(1,0).SetDelay(1.6f).OnComplete(()=>{
				niceImage.GetComponent<Image>().DOFade(0,1f);
				niceImage.transform.DOLocalMoveY(100,1f).SetRelative(true).OnComplete(()=>{
					niceImage.SetActive(false);
				});
			});
		}else if(tutStage == 2){
			getCubeImage.GetComponent<RectTransform>().DOAnchorPosY(550,0.5f);
			StopAllCoroutines();
		}else if(tutStage == 3){
			welldoneImage.SetActive(true);
			welldoneImage.GetComponent<Image>().DOFade(1,0).SetDelay(1.6f).OnComplete(()=>{
				welldoneImage.GetComponent<Image>().DOFade(0,1f);
				welldoneImage.transform.DOLocalMoveY(100,1f).SetRelative(true).OnComplete(()=>{
					welldoneImage.SetActive(false);
				});
			});
		}
	}

	public void GoHome(){
		AudioManager.instance.PlayUIBackForward(0);
		SceneLoader.instance.GoToMainMenu();
		PlayerPrefsX.SetBool("PlayedTutorial",true);
	}

	public void PlayActualGame(){
		AudioManager.instance.PlayUIBackForward(1);
		SceneLoader.instance.GoToGame();
	}

	/// <summary>
	/// Only shows the consent panel; PressAccept handles accepting.
	/// </summary>
	void PromptAndroid(){
		promptPanel.SetActive(true);
	}

	//Open PP
	public void PressPrompt1(){
		Application.OpenURL("https://www.publisher.example/en/pp/");
	}
	//Open TOS
	public void PressPrompt2(){
		Application.OpenURL("https://www.publisher.example/en/tos/");
	}
	//Press EULA
	public void PressPrompt3(){
		Application.OpenURL("https://www.publisher.example/en/eula/");
	}
	//Press Accept
	public void PressAccept(){
		promptPanel.SetActive(false);
		PlayerPrefs.SetInt("Prompt",1);
		PutEverythingUp();
		ShowVS();
		PlayerController.instance.randomizeButton.interactable = false;
	}
}
