/*
 * Runs the human player's turn in a cube-stacking game. Each frame it casts the mouse ray onto
 * `layer` to move `playerSphere`. A press on an inventory cube joins that cube to the sphere's
 * Joint so it follows the pointer. On release the cube is either inserted into the tower through
 * CubeManager, with both slots refilled, or sent back to an empty slot. A randomize mode makes
 * both slot cubes pulse until one is chosen as a super cube. When TutorialScript.instance is
 * non-null, only certain stage and slot combinations may be picked up or placed. Super cubes are
 * bought with stored supers or with a coin price that doubles on each purchase, up to three
 * purchases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    #region fields
    /// <summary>
    /// Inspector references and turn state that are shared by the press, drag and release handlers.
    /// </summary>
    [Header("Player")]
    public GameObject playerSphere;
    /// <summary>
    /// Mask used only by the per-frame mouse raycast that positions the sphere. The pick-up raycast
    /// in GetObjectFromMouseRaycast is not masked.
    /// </summary>
    public LayerMask layer;
    public GameObject draggingObject;
    /// <summary>
    /// The two inventory slots. The code indexes only 0 and 1 and reads GetChild(0), so each slot
    /// is expected to hold at most one cube.
    /// </summary>
    public Transform[] inventoryParents;
    public bool isDragging;
    RaycastHit hitInfo;
    Ray theRay;
    Vector3 newpos;
    public Button randomizeButton;
    bool hit;
    public Material superCubeMaterial;
    public int price = 8;
    Vector3 draggingPos;
    public Text nameText;
    public GameObject beamSpin;
    public bool canDrag;
    /// <summary>
    /// Set to true in Awake outside the tutorial and cleared by unblockPlayerCo. While it is true,
    /// Update never calls PlayerPressed.
    /// </summary>
    public bool blocked;
    /// <summary>
    /// Set to true once the purchase cap is reached, in BuySuperCube, IncreasePrice or
    /// OpponentIncreasePrice.
    /// </summary>
    public bool superBlocked;
    /// <summary>
    /// Number of escalating purchases, from 0 to 3. It also indexes priceArr, so priceArr needs
    /// entries up to index 3.
    /// </summary>
    public int buys;
    /// <summary>
    /// Button sprites chosen by `buys`, showing the current coin price.
    /// </summary>
    public Sprite[] priceArr;
    public Sprite maxSprite;
    public Sprite freeSprite;
    public GameObject scPS;
    /// <summary>
    /// Singleton reference, assigned in Awake so that other scripts can reach it from their Start.
    /// </summary>
    public static PlayerController instance;
    public bool canPlay;
    public Text nameUnderline;
    #endregion
    #region setup
    /// <summary>
    /// Sets the singleton, clears the slots and loads the name. Outside the tutorial it also locks
    /// input until unblockPlayerCo runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        // Destroys the object already present in each slot when the scene loads. Unity's Destroy
        // takes effect at the end of the frame, so childCount does not drop immediately.
        for (int i = 0; i < 2; i++)
        {
            Destroy(inventoryParents[i].GetChild(0).gameObject);
        }
        SetupName();
        if (TutorialScript.instance == null)
        {
            blocked = true;
        }
    }

    /// <summary>
    /// Resets raycast scratch values, the purchase count and the purchase cap at the start of each
    /// scene.
    /// </summary>
    void Start()
    {
        theRay = new Ray();
        hitInfo = new RaycastHit();
        newpos = Vector3.zero;
        buys = 0;
        superBlocked = false;
    }

    /// <summary>
    /// Reads the saved name, falling back to "Player", and copies it to slot 0 of the versus panel
    /// when that panel exists. The underline text is set only outside the tutorial.
    /// </summary>
    void SetupName()
    {
        nameText.text = PlayerPrefs.GetString("PlayerName", "Player");
        if(VsPanelScript.instance != null)
        {
            VsPanelScript.instance.SetNameText(0, nameText.text);
        }
        if(TutorialScript.instance == null)
        {
            nameUnderline.text = nameText.text;
        }
    }

    /// <summary>
    /// Coroutine that clears `blocked` after 0.75 seconds. It must be started by another script,
    /// because nothing here starts it.
    /// </summary>
    public IEnumerator unblockPlayerCo()
    {
        yield return new WaitForSeconds(0.75f);
        blocked = false;
    }

    #endregion
    #region update
    /// <summary>
    /// Handles input only on turn 0 and only while the game is not over. The sphere x clamp at the
    /// end runs on every frame, on either turn.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.turn == 0)
        { //if it is the player's turn

            if (!GameManager.instance.gameOver)
            {

                theRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                // The hit result is not checked. The sphere moves to whatever point hitInfo holds
                // after the cast.
                Physics.Raycast(theRay, out hitInfo, 100f, layer.value);

                newpos = hitInfo.point;

                playerSphere.transform.position = newpos;

                // A press is accepted only when input is unlocked and dragging is allowed. Because
                // release is an else-if branch, a press and a release in the same frame process
                // only the press.
                if (Input.GetMouseButtonDown(0) && !blocked && canDrag)
                {
                    PlayerPressed();
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    PlayerReleased();
                }

                if (Input.GetMouseButton(0))
                {
                    PlayerDragged();
                }

                // During randomize mode, timeSincePress grows every frame whether or not the mouse
                // is held. Once it passes 3 seconds, draggingObject is set to a random slot's cube
                // on every frame. A later press that misses both cubes still has a target, because
                // GetObjectFromMouseRaycast keeps the previous value on a miss.
                if (selectingRandom && TutorialScript.instance == null)
                {
                    if (timeSincePress > 3f)
                    {
                        draggingObject = inventoryParents[Random.Range(0, 2)].GetChild(0).gameObject;
                    }
                    else
                    {
                        timeSincePress += Time.deltaTime;
                    }
                }
            }
        }

        // Whenever the sphere is above y = -0.2, its x is pinned to -1.5. For example, a ray hit
        // at (0.4, 1.0, z) places the sphere at (-1.5, 1.0, z).
        if(playerSphere.transform.position.y > -0.2)
        {
            Vector3 v = playerSphere.transform.position;
            v.x = -1.5f;
            playerSphere.transform.position = v;
        }
    }
    #endregion

    #region stuff

    /// <summary>
    /// Ends randomize mode and turns the chosen cube into a super cube. It is called from
    /// PlayerPressed, which only calls it with draggingObject set outside the tutorial.
    /// </summary>
    void StopRandomizing()
    {
        if(TutorialScript.instance)
        {
            TutorialScript.instance.LetGo();
        }
        // Kills both looping pulse sequences. Each scale is then reset to 50, because the kill can
        // leave a cube part-way between 25 and 50.
        mySeq.Kill();
        mySeq1.Kill();

        inventoryParents[0].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
        inventoryParents[1].GetChild(0).transform.localScale = new Vector3(50, 50, 50);

        if (TutorialScript.instance == null)
        {
            // Outside the tutorial, the cube in draggingObject becomes super. It gets the super
            // material, the super flag and the magic particle system. The other cube returns to
            // its original material, and mat0 or mat1 records the chosen cube's material index.
            if (draggingObject == inventoryParents[0].GetChild(0).gameObject)
            {
                mat0 = inventoryParents[0].GetChild(0).GetComponent<CubeScript>().matInd;
                inventoryParents[1].GetChild(0).GetComponent<CubeScript>().RestoreToOriginalMat();
                inventoryParents[0].GetChild(0).GetComponent<CubeScript>().model.GetComponent<Renderer>().material = superCubeMaterial;
                inventoryParents[0].GetChild(0).GetComponent<CubeScript>().super = true;
                inventoryParents[0].GetChild(0).GetComponent<CubeScript>().magicPS.gameObject.SetActive(true);
                inventoryParents[0].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
                inventoryParents[1].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
            }
            else if (draggingObject == inventoryParents[1].GetChild(0).gameObject)
            {
                mat1 = inventoryParents[1].GetChild(0).GetComponent<CubeScript>().matInd;
                inventoryParents[0].GetChild(0).GetComponent<CubeScript>().RestoreToOriginalMat();
                inventoryParents[1].GetChild(0).GetComponent<CubeScript>().model.GetComponent<Renderer>().material = superCubeMaterial;
                inventoryParents[1].GetChild(0).GetComponent<CubeScript>().super = true;
                inventoryParents[1].GetChild(0).GetComponent<CubeScript>().magicPS.gameObject.SetActive(true);
                inventoryParents[0].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
                inventoryParents[1].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
            }
            // Increments the super cube counter and saves it to PlayerPrefs. The effect is spawned
            // while draggingObject is still set, since the next steps clear it.
            ScoreManager.instance.superCubePlayed++;
            PlayerPrefs.SetInt("SuperCubesPlayed", ScoreManager.instance.superCubePlayed);
            Instantiate(scPS, draggingObject.transform.position, Quaternion.identity);
        }
        else
        {
            // In the tutorial, slot 1 always becomes the super cube. Slot 0 gets back the material
            // index saved in mat0 before randomizing began.
            inventoryParents[0].GetChild(0).GetComponent<CubeScript>().matInd = mat0;
            inventoryParents[1].GetChild(0).GetComponent<CubeScript>().model.GetComponent<Renderer>().material = superCubeMaterial;
            inventoryParents[1].GetChild(0).GetComponent<CubeScript>().super = true;
            inventoryParents[1].GetChild(0).GetComponent<CubeScript>().magicPS.gameObject.SetActive(true);
            TutorialScript.instance.TapRandomize();
            mat1 = inventoryParents[1].GetChild(0).GetComponent<CubeScript>().matInd;
        }

        // Stops CubeManager's coroutines, clears the selection state and resets the opponent's
        // hasSuperCubed flag.
        CubeManager.instance.StopAllCoroutines();

        draggingObject = null;
        selectingRandom = false;
        inventoryParents[0].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
        inventoryParents[1].GetChild(0).transform.localScale = new Vector3(50, 50, 50);
        AudioManager.instance.PlayRandom(1);

        OpponentController.instance.hasSuperCubed = false;
    }

    /// <summary>
    /// Seconds since the last press. It grows while a cube is held and, during randomize mode, in
    /// Update. A release needs at least 0.25 seconds to count as a drag rather than a tap.
    /// </summary>
    float timeSincePress;

    /// <summary>
    /// Mouse-down handler. In randomize mode the press picks the super cube. Otherwise, or
    /// afterwards outside the tutorial, it attaches the cube under the pointer to the sphere.
    /// </summary>
    void PlayerPressed()
    {
        timeSincePress = 0f;
        draggingObject = GetObjectFromMouseRaycast();

        if (selectingRandom)
        {
            // Outside the tutorial, the method does not return after StopRandomizing. Because
            // selectingRandom is now false and draggingObject is null, the drag block below
            // raycasts again, so the same tap also picks up the cube under the pointer.
            if (TutorialScript.instance == null)
            {
                if (draggingObject)
                {
                    StopRandomizing();
                }
            }
            else
            {
                // In the tutorial, only slot 1 can be chosen, and choosing it ends the press
                // without starting a drag.
                if (draggingObject == inventoryParents[1].GetChild(0).gameObject)
                {
                    StopRandomizing();

                    return;
                }
            }
        }

        // Saves both slots' material indices before any drag, so StopRandomizing and the tutorial
        // can restore them later.
        mat0 = inventoryParents[0].GetChild(0).GetComponent<CubeScript>().matInd;
        mat1 = inventoryParents[1].GetChild(0).GetComponent<CubeScript>().matInd;


        if (!isDragging && canDrag && !selectingRandom)
        {
            // isDragging is set even if the raycast below finds nothing. PlayerReleased clears it
            // again.
            isDragging = true;
            draggingObject = GetObjectFromMouseRaycast();


            if (draggingObject)
            {

                if (TutorialScript.instance != null)
                {
                    // Stages 1 (slot 0) and 3 (slot 1) stop the tutorial hand hint. Stage 2 does
                    // not.
                    if (TutorialScript.instance.tutStage == 1 && draggingObject == inventoryParents[0].GetChild(0).gameObject)
                    {
                        TutorialScript.instance.StopHandAtEnd();
                    }
                    else if (TutorialScript.instance.tutStage == 3 && draggingObject == inventoryParents[1].GetChild(0).gameObject)
                    {
                        TutorialScript.instance.StopHandAtEnd();
                    }
                }

                if (TutorialScript.instance == null)
                {
                    // Moves the cube out of its slot, so that slot's childCount becomes 0 for the
                    // refill and return loops. The cube stops rotating, loses gravity, is placed
                    // on the "Player" layer, and becomes a non-kinematic body with drag 10. It is
                    // snapped to the sphere and connected to the sphere's Joint, which pulls it
                    // along as the sphere follows the mouse.
                    draggingObject.transform.SetParent(CubeManager.instance.transform);
                    draggingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                    draggingObject.GetComponent<Rigidbody>().useGravity = false;
                    draggingObject.GetComponent<CubeScript>().model.gameObject.layer = LayerMask.NameToLayer("Player");
                    draggingObject.layer = LayerMask.NameToLayer("Player");
                    isDragging = true;
                    AudioManager.instance.PlayPickup();
                    draggingObject.GetComponent<Rigidbody>().isKinematic = false;
                    draggingObject.GetComponent<Rigidbody>().drag = 10f;
                    draggingObject.transform.position = playerSphere.transform.position;
                    playerSphere.GetComponent<Joint>().connectedBody = draggingObject.GetComponent<Rigidbody>();
                }
                else
                {
                    // The tutorial allows a pick-up only for slot 0 in stage 1, or slot 1 in
                    // stages 2 and 3. Any other press leaves the cube in its slot.
                    if (TutorialScript.instance.tutStage == 1 && draggingObject == inventoryParents[0].GetChild(0).gameObject)
                    {
                        draggingObject.transform.SetParent(CubeManager.instance.transform);
                        draggingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                        draggingObject.GetComponent<Rigidbody>().useGravity = false;
                        draggingObject.GetComponent<CubeScript>().model.gameObject.layer = LayerMask.NameToLayer("Player");
                        draggingObject.layer = LayerMask.NameToLayer("Player");
                        isDragging = true;
                        AudioManager.instance.PlayPickup();
                        draggingObject.GetComponent<Rigidbody>().isKinematic = false;
                        draggingObject.GetComponent<Rigidbody>().drag = 10f;
                        draggingObject.transform.position = playerSphere.transform.position;
                        playerSphere.GetComponent<Joint>().connectedBody = draggingObject.GetComponent<Rigidbody>();
                    }
                    else if (TutorialScript.instance.tutStage == 2 && draggingObject == inventoryParents[1].GetChild(0).gameObject)
                    {
                        draggingObject.transform.SetParent(CubeManager.instance.transform);
                        draggingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                        draggingObject.GetComponent<Rigidbody>().useGravity = false;
                        draggingObject.GetComponent<CubeScript>().model.gameObject.layer = LayerMask.NameToLayer("Player");
                        draggingObject.layer = LayerMask.NameToLayer("Player");
                        isDragging = true;
                        AudioManager.instance.PlayPickup();
                        draggingObject.GetComponent<Rigidbody>().isKinematic = false;
                        draggingObject.GetComponent<Rigidbody>().drag = 10f;
                        draggingObject.transform.position = playerSphere.transform.position;
                        playerSphere.GetComponent<Joint>().connectedBody = draggingObject.GetComponent<Rigidbody>();
                    }
                    else if (TutorialScript.instance.tutStage == 3 && draggingObject == inventoryParents[1].GetChild(0).gameObject)
                    {
                        draggingObject.transform.SetParent(CubeManager.instance.transform);
                        draggingObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                        draggingObject.GetComponent<Rigidbody>().useGravity = false;
                        draggingObject.GetComponent<CubeScript>().model.gameObject.layer = LayerMask.NameToLayer("Player");
                        draggingObject.layer = LayerMask.NameToLayer("Player");
                        isDragging = true;
                        AudioManager.instance.PlayPickup();
                        draggingObject.GetComponent<Rigidbody>().isKinematic = false;
                        draggingObject.GetComponent<Rigidbody>().drag = 10f;
                        draggingObject.transform.position = playerSphere.transform.position;
                        playerSphere.GetComponent<Joint>().connectedBody = draggingObject.GetComponent<Rigidbody>();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds time only while something is held. This is the hold time that PlayerReleased compares
    /// against 0.25 seconds.
    /// </summary>
    void PlayerDragged()
    {
        if (draggingObject != null)
        {
            timeSincePress += Time.deltaTime;

        }
    }

    /// <summary>
    /// Mouse-up handler. It places the held cube or returns it to a slot, then always calls
    /// moveClockBack, even when nothing was held.
    /// </summary>
    public void PlayerReleased()
    {


        isDragging = false;

        if (draggingObject != null)
        {
            // During randomize mode the release is ignored and timeSincePress is not reset, so
            // Update's 3-second count keeps running.
            if (selectingRandom)
                return;

            if (timeSincePress >= 0.25f) //dragging and not tap
            {

                // The cube is placed only when the pointer is above the bottom 30% of the screen.
                // For example, on a screen 1000 pixels tall, a release at pixel y 250 gives 0.25
                // in viewport space, and the cube goes back to its slot.
                if (Camera.main.ScreenToViewportPoint(Input.mousePosition).y > 0.3f)
                {

                    if (TutorialScript.instance == null)
                    {
                        // Makes the collider solid and slides local z to 0 over 0.1 seconds. It
                        // then hands the cube to the tower and refills the emptied slot. After
                        // that, dragging and the randomize button are both turned off for the rest
                        // of the turn.
                        draggingObject.GetComponent<BoxCollider>().isTrigger = false;
                        draggingObject.transform.DOLocalMoveZ(0f, 0.1f, false);
                        draggingObject.transform.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

                        CubeManager.instance.InsertCubeInTower(draggingObject);
                        AddANewBlock();

                        isDragging = false;
                        draggingObject = null;
                        canDrag = false;
                        randomizeButton.interactable = false;
                    }
                    else
                    {
                        // Tutorial placement counts only when bottomCubeIndex matches the stage: 2
                        // for stages 1 and 2, and 1 for stage 3. Any other combination sends the
                        // cube back to a slot.
                        if (CubeManager.instance.bottomCubeIndex == 2 && TutorialScript.instance.tutStage == 1)
                        {
                            TutorialScript.instance.LetGo();
                            draggingObject.GetComponent<BoxCollider>().isTrigger = false;
                            draggingObject.transform.DOLocalMoveZ(0f, 0.1f, false);
                            draggingObject.transform.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

                            CubeManager.instance.InsertCubeInTower(draggingObject);
                            AddANewTutorialBlock();

                            isDragging = false;
                            draggingObject = null;
                            canDrag = false;
                            randomizeButton.interactable = false;
                        }
                        else if (CubeManager.instance.bottomCubeIndex == 2 && TutorialScript.instance.tutStage == 2)
                        {
                            TutorialScript.instance.LetGo();
                            draggingObject.GetComponent<BoxCollider>().isTrigger = false;
                            draggingObject.transform.DOLocalMoveZ(0f, 0.1f, false);
                            draggingObject.transform.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

                            CubeManager.instance.InsertCubeInTower(draggingObject);
                            AddANewTutorialBlock();

                            isDragging = false;
                            draggingObject = null;
                            canDrag = false;
                            randomizeButton.interactable = false;
                        }
                        else if (CubeManager.instance.bottomCubeIndex == 1 && TutorialScript.instance.tutStage == 3)
                        {
                            TutorialScript.instance.LetGo();
                            draggingObject.GetComponent<BoxCollider>().isTrigger = false;
                            draggingObject.transform.DOLocalMoveZ(0f, 0.1f, false);
                            draggingObject.transform.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

                            CubeManager.instance.InsertCubeInTower(draggingObject);
                            AddANewTutorialBlock();

                            isDragging = false;
                            draggingObject = null;
                            canDrag = false;
                            randomizeButton.interactable = false;
                        }
                        else
                        {
                            // Returns the cube to whichever slot is empty. It restores scale 50,
                            // sets local position to zero and makes the cube kinematic. It then
                            // asks CubeManager to drop its game cubes and clears its lifting flag.
                            for (int i = 0; i < 2; i++)
                            {
                                if (inventoryParents[i].childCount == 0)
                                {
                                    AudioManager.instance.PlayPickup();
                                    draggingObject.transform.SetParent(inventoryParents[i]);
                                    draggingObject.transform.localScale = new Vector3(50, 50, 50);
                                    draggingObject.transform.localPosition = Vector3.zero;
                                    draggingObject.GetComponent<Rigidbody>().isKinematic = true;

                                    draggingObject = null;
                                    isDragging = false;

                                    CubeManager.instance.DropGameCubes();

                                    CubeManager.instance.lifting = false;
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Returns the cube when it is released in the bottom 30% of the screen. In
                    // tutorial stages 1 and 3 it also replays the matching hint animation.
                    for (int i = 0; i < 2; i++)
                    {
                        if (inventoryParents[i].childCount == 0)
                        {
                            AudioManager.instance.PlayPickup();
                            draggingObject.transform.SetParent(inventoryParents[i]);
                            draggingObject.transform.localScale = new Vector3(50, 50, 50);
                            draggingObject.transform.localPosition = Vector3.zero;
                            draggingObject.GetComponent<Rigidbody>().isKinematic = true;

                            draggingObject = null;
                            isDragging = false;

                            CubeManager.instance.DropGameCubes();

                            CubeManager.instance.lifting = false;

                            if (TutorialScript.instance != null && TutorialScript.instance.tutStage == 1)
                            {
                                TutorialScript.instance.AnimateOnePoint();
                            }
                            else if (TutorialScript.instance != null && TutorialScript.instance.tutStage == 3)
                            {
                                TutorialScript.instance.AnimateThreePoint();
                            }
                        }
                    }
                }
            }
            else
            {
                // Handles taps, meaning releases before 0.25 seconds. The cube always goes back to
                // the empty slot rather than being placed.
                for (int i = 0; i < 2; i++)
                {
                    if (inventoryParents[i].childCount == 0)
                    {
                        AudioManager.instance.PlayPickup();
                        draggingObject.transform.SetParent(inventoryParents[i]);
                        draggingObject.transform.localScale = new Vector3(50, 50, 50);
                        draggingObject.transform.localPosition = Vector3.zero;
                        draggingObject.GetComponent<Rigidbody>().isKinematic = true;

                        draggingObject = null;
                        isDragging = false;

                        CubeManager.instance.DropGameCubes();

                        CubeManager.instance.lifting = false;

                        if (TutorialScript.instance != null && TutorialScript.instance.tutStage == 1)
                        {
                            TutorialScript.instance.AnimateOnePoint();
                        }
                        else if (TutorialScript.instance != null && TutorialScript.instance.tutStage == 3)
                        {
                            TutorialScript.instance.AnimateThreePoint();
                        }
                    }
                }
            }

            // Resets the hold timer only after a cube was handled. A release with nothing held
            // leaves the timer as it is.
            timeSincePress = 0f;
        }

        GameManager.instance.moveClockBack();
    }

    /// <summary>
    /// Raycasts from the mouse with no layer mask. It accepts only a collider that has a Rigidbody
    /// and the "InventoryCube" tag. On a miss or any other object, it returns draggingObject
    /// unchanged, so a miss never clears the current selection.
    /// </summary>
    GameObject GetObjectFromMouseRaycast()
    {
        RaycastHit hitResult;
        hit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitResult);

        if (hit && hitResult.collider.gameObject.GetComponent<Rigidbody>() && hitResult.collider.tag == "InventoryCube")
        {
            draggingObject = hitResult.collider.gameObject;
        }

        return draggingObject;
    }

    #endregion
    #region cube actions


    /// <summary>
    /// Fills both slots with new cubes at scale 50, with a punch-scale pop. The cubes are kinematic
    /// so they stay in their slots until picked up.
    /// </summary>
    public void SetupInventory()
    {
        AudioManager.instance.PlayRandom(0);

        for (int i = 0; i < 2; i++)
        {

            GameObject cube = CubeManager.instance.CreateCube(Vector3.zero, Quaternion.identity, new Vector3(50f, 50f, 50f),
                inventoryParents[i], "InventoryCube", 0);
            cube.transform.DOPunchScale(new Vector3(2f, 2f, 2f), 1f, 10, 1);

            cube.GetComponent<Rigidbody>().isKinematic = true;
        }
    }

    /// <summary>
    /// Same as SetupInventory, but passes "TutorialInventoryCube" to CreateCube.
    /// </summary>
    public void SetupTutorialInventory()
    {
        AudioManager.instance.PlayRandom(0);

        for (int i = 0; i < 2; i++)
        {

            GameObject cube = CubeManager.instance.CreateCube(Vector3.zero, Quaternion.identity, new Vector3(50f, 50f, 50f),
                inventoryParents[i], "TutorialInventoryCube", 0);
            cube.transform.DOPunchScale(new Vector3(2f, 2f, 2f), 1f, 10, 1);

            cube.GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    #endregion

    /// <summary>
    /// True from ReplaceWithRandomBlocks until StopRandomizing. While it is true, presses pick a
    /// super cube and releases are ignored.
    /// </summary>
    bool selectingRandom;
    /// <summary>
    /// Material indices of the slot 0 and slot 1 cubes. They are refreshed before each drag,
    /// randomize and refill.
    /// </summary>
    public int mat0, mat1;
    Sequence mySeq;
    Sequence mySeq1;

    /// <summary>
    /// Starts randomize mode. It saves both material indices, starts randomizing on both cubes,
    /// disables the button and stops CubeManager's coroutines. It then starts the pulse sequences
    /// that StopRandomizing later kills.
    /// </summary>
    public void ReplaceWithRandomBlocks()
    {
        if (TutorialScript.instance)
        {
            TutorialScript.instance.ReadyTutorial();
        }
            mat0 = inventoryParents[0].GetChild(0).GetComponent<CubeScript>().matInd;
            mat1 = inventoryParents[1].GetChild(0).GetComponent<CubeScript>().matInd;

            inventoryParents[0].GetChild(0).GetComponent<CubeScript>().StartRandomize();
            inventoryParents[1].GetChild(0).GetComponent<CubeScript>().StartRandomize();
            randomizeButton.interactable = false;

            CubeManager.instance.StopAllCoroutines();
        SuperAnimations();
        selectingRandom = true;
        AudioManager.instance.PlayRandom(2);
    }

    /// <summary>
    /// Creates a cube in each empty slot. Both slots are then filled, so reading GetChild(0) for
    /// the material snapshot is valid.
    /// </summary>
    public void AddANewBlock()
    {
        for (int i = 0; i < 2; i++)
        {
            if (inventoryParents[i].childCount == 0)
            {
                GameObject cube = CubeManager.instance.CreateCube(Vector3.zero, Quaternion.identity, new Vector3(50f, 50f, 50f),
                    inventoryParents[i], "InventoryCube", 0);
                cube.transform.DOPunchScale(new Vector3(2f, 2f, 2f), 1f, 10, 1);

                cube.GetComponent<Rigidbody>().isKinematic = true;

            }
        }

        mat0 = inventoryParents[0].GetChild(0).GetComponent<CubeScript>().matInd;
        mat1 = inventoryParents[1].GetChild(0).GetComponent<CubeScript>().matInd;
    }

    /// <summary>
    /// Tutorial version of AddANewBlock. It passes "NewTutorialInventoryCube" and does not refresh
    /// mat0 or mat1.
    /// </summary>
    public void AddANewTutorialBlock()
    {
        for (int i = 0; i < 2; i++)
        {
            if (inventoryParents[i].childCount == 0)
            {
                GameObject cube = CubeManager.instance.CreateCube(Vector3.zero, Quaternion.identity, new Vector3(50f, 50f, 50f),
                    inventoryParents[i], "NewTutorialInventoryCube", 0);
                cube.transform.DOPunchScale(new Vector3(2f, 2f, 2f), 1f, 10, 1);

                cube.GetComponent<Rigidbody>().isKinematic = true;

            }
        }
    }

    public void SuperHotBar()
    {
    }

    /// <summary>
    /// Each sequence shrinks its slot cube to 25 over 0.4 seconds, then grows it back to 50 over
    /// 0.4 seconds. That is a 0.8-second cycle that repeats forever (SetLoops(-1)) until it is
    /// killed.
    /// </summary>
    public void SuperAnimations()
    {
        mySeq = DOTween.Sequence();
        mySeq1 = DOTween.Sequence();
        float speed = 0.4f;

        mySeq.Append(inventoryParents[0].GetChild(0).transform.DOScale(25.0f, speed))
            .Append(inventoryParents[0].GetChild(0).transform.DOScale(50.0f, speed)).SetLoops(-1);

        mySeq1.Append(inventoryParents[1].GetChild(0).transform.DOScale(25.0f, speed))
            .Append(inventoryParents[1].GetChild(0).transform.DOScale(50.0f, speed)).SetLoops(-1);

        mySeq.Play();
        mySeq1.Play();
    }

    /// <summary>
    /// A stored super is spent first and does not raise `buys` or the price. Otherwise coins pay
    /// the current price, and the price doubles through 8, 16 and 32 to 64. IncreasePrice then
    /// raises `buys`. After the third coin purchase, `buys` is 3, so the block below shows the max
    /// sprite and sets superBlocked.
    /// </summary>
    public void BuySuperCube()
    {
        if (CurrencyManager.instance.numSuper > 0)
        {
            CurrencyManager.instance.AddRemoveSuper(-1);
            ReplaceWithRandomBlocks();

            // Once the stored supers run out, the button shows the coin-price sprite for the
            // current `buys`.
            if (CurrencyManager.instance.numSuper == 0)
            {
                randomizeButton.image.overrideSprite = priceArr[buys];
            }
        }
        else
        {
            if (CurrencyManager.instance.numCoins >= price && buys < 3)
            {
                CurrencyManager.instance.AddRemoveCurrency(-price);
                price *= 2;
                IncreasePrice();
            }
            else if (CurrencyManager.instance.numCoins >= price && buys == 3) //bought that might make max buy
            {
                randomizeButton.image.overrideSprite = maxSprite;
                randomizeButton.interactable = false;
            }
            else
            {
                CurrencyTextManager.instance.FlashRed();
                return;
            }
        }

        if (buys == 3)
        {
            randomizeButton.image.overrideSprite = maxSprite;
            randomizeButton.interactable = false;
            superBlocked = true;
        }

        if (ScoreManager.instance.firstSuperCube)
        {
            Preloader.instance.UnlockFirstSuperCubePurchase();
        }
    }

    /// <summary>
    /// Raises `buys`, starts randomizing and shows the next price sprite. For example, `buys` 1
    /// becomes 2 and shows priceArr[2]. Once `buys` is above 2, it only disables the button.
    /// </summary>
    public void IncreasePrice()
    {
        if (buys <= 2)
        {
            buys += 1;

            ReplaceWithRandomBlocks();
            randomizeButton.image.overrideSprite = priceArr[buys];
        }
        else
        {
            randomizeButton.interactable = false;
            randomizeButton.image.overrideSprite = maxSprite;
            superBlocked = true;
        }
    }

    /// <summary>
    /// Applies an opponent's purchase to the player's own counters. It raises `buys` and doubles
    /// the price, so both players share one escalating cap. The price sprite changes only while the
    /// player has no stored supers.
    /// </summary>
    public void OpponentIncreasePrice()
    {
        if (buys <= 2)
        {
            buys += 1;
            price *= 2;
            if (CurrencyManager.instance.numSuper == 0)
            {
                randomizeButton.image.overrideSprite = priceArr[buys];
            }
        }
        else
        {
            randomizeButton.interactable = false;
            randomizeButton.image.overrideSprite = maxSprite;
            superBlocked = true;
        }
    }
}
