/*
 * Drives the computer-controlled opponent: it keeps two inventory slots filled with cubes, picks
 * one to place on the shared tower and moves it there. A coroutine scores each slot cube against
 * the first five tower cubes by material index. SelectCube then hangs the chosen cube on a joint
 * to a sphere and tweens the sphere toward the tower. When the tween completes it calls Released,
 * which hands the cube to CubeManager and refills the empty slot. draggingObject is the shared
 * state that blocks a second pick while one cube is in flight.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class OpponentController : MonoBehaviour {
	[Header("Opponent")]
	public GameObject opponentSphere;
	public LayerMask layer;
	/// <summary>
	/// Non-null while a cube is being moved; SelectCube does nothing while it is set, and Released
	/// clears it.
	/// </summary>
	public GameObject draggingObject;
	/// <summary>
	/// The setup and refill methods index slots 0 and 1, and each slot's first child is treated as
	/// its current cube.
	/// </summary>
	public Transform[] inventoryParents;
	public bool isDragging;
	public Text nameText;
	public Text nameTextUnderline;
	public TextAsset namesFile;

	protected string text = " ";
	private bool hit;
	public bool hasSuperCubed;
	private RaycastHit hitInfo;
	private Ray theRay;
	private Vector3 newpos;
	private Vector3 draggingPos;

	public static OpponentController instance;


	void ReadNames(){
		var stringSeparators = new string[] { "\r\n", "\n" };
		// StringSplitOptions.None keeps empty entries, so an empty line in the file is also a
		// possible pick.
		string[] lines = namesFile.text.Split(stringSeparators, StringSplitOptions.None);

		// Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
		nameText.text = lines [UnityEngine.Random.Range(0, lines.Length)];

		if(VsPanelScript.instance != null){
			VsPanelScript.instance.SetNameText (1, nameText.text);
			// The underline copy is filled only when no tutorial is running.
			if(TutorialScript.instance == null)
				nameTextUnderline.text = nameText.text;
		}
	}

	void Awake(){
		instance = this;

		for (int i = 0; i < 2; i++) {
			// Removes the first child of both slots; Destroy takes effect at the end of the frame.
			Destroy (inventoryParents[i].GetChild(0).gameObject);
		}

		ReadNames ();
	}

	void Start(){
		theRay = new Ray ();
		hitInfo = new RaycastHit ();
		newpos = Vector3.zero;
	}
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			SelectCubeWithChanceToConnect ();
		}
	}

	void SelectCube(int num, Vector3 endPos, float time){
		if (!draggingObject) {

			AudioManager.instance.PlayPickup ();
			draggingObject = inventoryParents[num].GetChild(0).gameObject;

			// Casts a ray from the camera through the cube's on-screen position against the layer
			// mask, so the sphere and cube start on the surface the ray hits.
			theRay = Camera.main.ViewportPointToRay (Camera.main.WorldToViewportPoint (draggingObject.transform.position));
			Physics.Raycast (theRay, out hitInfo, 100, layer.value);
			newpos = hitInfo.point;
			opponentSphere.transform.position = newpos;
			draggingObject.transform.position = opponentSphere.transform.position;

			// Reparenting leaves the slot with no child, which is what lets the refill methods
			// create a new cube there after release.
			draggingObject.transform.SetParent(CubeManager.instance.transform); // send to the tower
			draggingObject.GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation;
			draggingObject.GetComponent<Rigidbody> ().useGravity = false;

			isDragging = true;
			draggingObject.GetComponent<CubeScript> ().model.gameObject.layer = LayerMask.NameToLayer("Player");
			draggingObject.layer = LayerMask.NameToLayer("Player");
			// A non-kinematic body with frozen rotation and drag 10 lets the joint pull the cube
			// behind the sphere while damping its motion.
			draggingObject.GetComponent<Rigidbody> ().isKinematic = false;
			draggingObject.GetComponent<Rigidbody> ().drag = 10;
			opponentSphere.GetComponent<Joint> ().connectedBody = draggingObject.GetComponent<Rigidbody> ();
			// Only endPos.y is used; x and z are fixed at -0.25 and -1. Released runs when the
			// tween completes.
			opponentSphere.transform.DOMove (new Vector3(-0.25f, endPos.y, -1), time ).OnComplete(()=>Released ());
		}
	}


	void Released(){
		if (draggingObject != null) {
			// The sphere stops, and the cube's collider becomes solid and unit-sized again before
			// the tower takes the cube.
			opponentSphere.GetComponent<Rigidbody> ().isKinematic = true;
			draggingObject.GetComponent<BoxCollider> ().isTrigger = false;
			draggingObject.transform.GetComponent<BoxCollider>().size = Vector3.one;

			CubeManager.instance.InsertCubeInTower (draggingObject);

			// Refills the slot emptied by SelectCube, using the tutorial variant while a tutorial
			// is running.
			if (TutorialScript.instance == null) {
				AddANewBlock ();
			} else {
				AddANewTutorialBlock ();
			}

			isDragging = false;
			draggingObject = null;
		}
	}

	public void SetupInventory(){
		AudioManager.instance.PlayRandom (0);
		for (int i = 0; i < 2; i++) {
			GameObject cube = CubeManager.instance.CreateCube (Vector3.zero, Quaternion.identity, new Vector3 (50, 50, 50), inventoryParents [i], "OpponentCube", 1);
			cube.transform.DOPunchScale (new Vector3 (2, 2, 2), 1, 10, 1);
			// Kinematic keeps the slot cube out of physics until SelectCube switches that off.
			cube.GetComponent<Rigidbody> ().isKinematic = true;
		}
	}

	public void SetupTutorialInventory(){
		AudioManager.instance.PlayRandom (0);
		for (int i = 0; i < 2; i++) {
			GameObject cube = CubeManager.instance.CreateCube (Vector3.zero, Quaternion.identity, new Vector3 (50, 50, 50), inventoryParents [i], "TutorialOpponentCube", 1);
			cube.transform.DOPunchScale (new Vector3 (2, 2, 2), 1, 10, 1);
			cube.GetComponent<Rigidbody> ().isKinematic = true;
		}
	}

	public void OpponentSuperCube(){
		AudioManager.instance.PlayRandom (0);
	}

	public void AddANewBlock(){
		for (int i = 0; i < 2; i++) {
			
			// Slots that still hold a cube are left alone.
			if (inventoryParents [i].childCount == 0) {
				GameObject cube = CubeManager.instance.CreateCube (Vector3.zero, Quaternion.identity, new Vector3 (50, 50, 50), inventoryParents [i], "OpponentCube", 1);
				cube.transform.DOPunchScale (new Vector3 (2, 2, 2), 1, 10, 1);
				cube.GetComponent<Rigidbody> ().isKinematic = true;
			}
		}
	}

	public void AddANewTutorialBlock(){
		for (int i = 0; i < 2; i++) {
			
			if (inventoryParents [i].childCount == 0) {
				// Differs from AddANewBlock only in the cube name and the last CreateCube
				// argument.
				GameObject cube = CubeManager.instance.CreateCube (Vector3.zero, Quaternion.identity, new Vector3 (50, 50, 50), inventoryParents [i], "NewTutorialOpponentCube", 0);
				cube.transform.DOPunchScale (new Vector3 (2, 2, 2), 1, 10, 1);
				cube.GetComponent<Rigidbody> ().isKinematic = true;
			}
		}
	}

	public void SelectCubeWithChanceToConnect(){
		StartCoroutine(SelectCubeWithChanceToConnectCo());
	}
	/// <summary>
	/// After a one-second wait, checks each slot cube against tower cubes 0 to 4 by matInd. A tower
	/// cube one below the slot cube leads to the first later cube with a different matInd, and the
	/// target height is 0.5 plus that later index. For example, tower matInds 2, 2, 5 and a slot
	/// cube of 3 give j = 2 and y = 2.5. The wrap-around pair of maxCubeInd and 0 counts as
	/// adjacent in both directions.
	/// </summary>
	IEnumerator SelectCubeWithChanceToConnectCo(){	
		Vector3 gotoPos = Vector3.zero;
		Vector3 bestGoToPos = Vector3.zero;
		int whichCubeIsBetter = -1;
		int connectionNum = -1; // 2 - next to, 3 - in between
		yield return new WaitForSeconds (1);
		for (int k = 0; k < inventoryParents.Length; k++) {
			// Once an in-between match is found, the remaining slots are skipped; otherwise a
			// later slot's match replaces an earlier one.
			if (connectionNum != 3) {
				for (int i = 0; i < 5; i++) { // check is the first five are ok
					if (i < CubeManager.instance.gameCubesList.Count) {
						if (CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd ==
							(inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd - 1)) { // there's -1
							for (int j = i + 1; j < 5; j++) {
								if (CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd !=
								    CubeManager.instance.gameCubesList [j].GetComponent<CubeScript> ().matInd) {
									gotoPos = CubeManager.instance.gameCubesList [j - 1].transform.localPosition;
									gotoPos.y = 0.5f + j;
									bestGoToPos = gotoPos;
									whichCubeIsBetter = k;
									connectionNum = 2;
									break;
								}
							}
							break;
						} else if ((CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd == CubeManager.instance.maxCubeInd) &&
						           (inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd == 0)) {
							gotoPos = CubeManager.instance.gameCubesList [i].transform.localPosition;
							gotoPos.y = 0.5f + (i + 1);
							bestGoToPos = gotoPos;
							whichCubeIsBetter = k;
							connectionNum = 2;
							break;
						} else if ((CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd == 0) &&
						           (inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd == CubeManager.instance.maxCubeInd)) {
							gotoPos = CubeManager.instance.gameCubesList [i].transform.localPosition;
							gotoPos.y = 0.5f + i;
							bestGoToPos = gotoPos;
							whichCubeIsBetter = k;
							connectionNum = 2;
							break;
						} else if ((CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd ==
							inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd + 1)) { // there's +1
							gotoPos = CubeManager.instance.gameCubesList [i].transform.localPosition;
							gotoPos.y = 0.5f + i;
							bestGoToPos = gotoPos;
							whichCubeIsBetter = k;
							connectionNum = 2;
							break;
						}
					}
				}
	
				// In-between match: tower cubes i and i + 1 hold matInd one below and one above
				// the slot cube. The target height is 0.5 + (i + 1), and this match overrides a
				// next-to result.
				for (int i = 0; i < 5; i++) {
					if (i < CubeManager.instance.gameCubesList.Count - 2 && 
						(CubeManager.instance.gameCubesList [i].GetComponent<CubeScript> ().matInd == inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd - 1) &&
						(CubeManager.instance.gameCubesList [i + 1].GetComponent<CubeScript> ().matInd == inventoryParents [k].GetChild (0).GetComponent<CubeScript> ().matInd + 1)) { // there's - 1 && + 1
						gotoPos = CubeManager.instance.gameCubesList [i].transform.localPosition;
						gotoPos.y = 0.5f + (i + 1);
						bestGoToPos = gotoPos;
						whichCubeIsBetter = k;
						connectionNum = 3; // in between
						break;
					}
				}
			}
		}


		// With no match, slot 0's cube goes to a random tower index. With more than five cubes,
		// Range(1, 4) gives 1 to 3. Otherwise Range(1, Count - 2) is used, which gives 1 or 2 for
		// five cubes.
		if (whichCubeIsBetter == -1) {
		
			TryToSuperCube (inventoryParents [1].GetChild (0).gameObject);

			int rndCube = 0;
			if(CubeManager.instance.gameCubesList.Count > 5){
				rndCube = UnityEngine.Random.Range (1, 4);
			}else
				rndCube = UnityEngine.Random.Range (1, CubeManager.instance.gameCubesList.Count - 2);

			gotoPos = CubeManager.instance.gameCubesList [rndCube].transform.localPosition;
			gotoPos.y = 0.5f + rndCube;

			bestGoToPos = gotoPos;


			SelectCube (0, bestGoToPos, 0.5f);

		} else {
			
			TryToSuperCube (inventoryParents [whichCubeIsBetter].GetChild (0).gameObject);

			SelectCube (whichCubeIsBetter, bestGoToPos, 0.5f);
		}
	}

	void TryToSuperCube(GameObject theCube){
	}
}
