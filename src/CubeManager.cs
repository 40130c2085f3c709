/*
 * Keeps a vertical tower of cubes as a list ordered bottom first and runs its match-and-clear
 * rules. CreateCube builds every cube, and its tag decides how the cube's material index is
 * chosen; a start routine stacks the cubes and caps them with a top cube. While a dragged cube
 * hovers over the tower, MoveBlocksOutOfTheWay opens a one-cube gap at bottomCubeIndex, and
 * InsertCubeInTower drops the cube into that gap. Once the cube lands, a coroutine compares it
 * with its neighbors for consecutive material indices and clears matches through DeleteAndInsert.
 * It repeats while combo stays set, then hands the turn to GameManager, with bottomCubeIndex and
 * objToCheck shared by every step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CubeManager : MonoBehaviour
{
    /// <summary>
    /// Every branch of CreateCube reads a CubeScript on the instance, along with its detector, so
    /// the prefab needs that component.
    /// </summary>
    public GameObject cubePrefab;
    /// <summary>
    /// Start sets this to 24, so any Inspector value is replaced before CreateStartCubes uses it as
    /// the count of game cubes below the top cube.
    /// </summary>
    public int numCubes;
    /// <summary>
    /// Running count of every cube CreateCube has made, whatever its tag. It is passed to SetupCube
    /// before being incremented, so the first cube receives 0.
    /// </summary>
    public int totalCubes;
    /// <summary>
    /// Tower contents from bottom to top; the cube at index i rests at local y i + 0.5. Entries
    /// destroyed with DestroyImmediate stay in the list as Unity-null references until a
    /// RemoveAll(cube =&gt; cube == null) pass. That keeps indices stable while several neighbors
    /// are destroyed one after another.
    /// </summary>
    public List<GameObject> gameCubesList;
    /// <summary>
    /// Assigned in Awake, so other scripts reach the most recently awakened CubeManager.
    /// </summary>
    public static CubeManager instance;

    /// <summary>
    /// Index of the gap a dragged cube will fill, and afterwards of the cube being checked for
    /// matches. It stays -1 until MoveBlocksOutOfTheWay sets it, and InsertCubeInTower inserts at
    /// this index, so it must be in 0..Count by then.
    /// </summary>
    public int bottomCubeIndex;
    /// <summary>
    /// True while a gap is open in the tower. The first hover sets it, and the landing callback in
    /// InsertCubeInTower clears it.
    /// </summary>
    public bool lifting;

    // Materials
    public List<Material> cubeFaceMaterials;
    private float xDelta = 0.05f;


    /// <summary>
    /// Start appends this as the last material. Every random pick uses Random.Range(0, Count - 1),
    /// whose integer upper bound is exclusive, so random cubes never receive this entry.
    /// </summary>
    public Material blackMaterial;

    // Particles
    public GameObject[] cloudPopPrefabs;

    // UI
    public Text cubeHeightText;
    /// <summary>
    /// Mirrors cubeHeightText, except that DropGameCubes stops updating it while a TutorialScript
    /// instance exists.
    /// </summary>
    public Text cubeHeightUnderline;

    /// <summary>
    /// The cube whose neighbors CheckForConnection compares. It starts as the newly inserted cube,
    /// then becomes whichever cube DeleteAndInsert leaves at bottomCubeIndex after a clear.
    /// </summary>
    [SerializeField] private GameObject objToCheck;
    /// <summary>
    /// DeleteAndInsert sets this when a clear may expose another match. CheckForComboCo keeps
    /// running deleting passes while it is true, and CheckForConnection clears it once nothing more
    /// is found.
    /// </summary>
    bool combo;

    // Connect
    public GameObject connectParticlePrefab;
    public GameObject superParticlePrefab;
    /// <summary>
    /// Highest material index used in matching. Indices 0..maxCubeInd form a cycle: a cube matches
    /// the one above it when that one is one higher, and maxCubeInd is followed by 0. Example with
    /// 4: a 3 under a 4 matches, and so does a 4 under a 0.
    /// </summary>
    public int maxCubeInd = 4;
    private bool triggeredCubes;
    /// <summary>
    /// Center cube of a three-cube run that a mult 3 clear keeps alive for one more pass. After
    /// DestroyImmediate, Unity's overloaded equality makes this compare equal to null, which is how
    /// a later pass sees that nothing is pending.
    /// </summary>
    private GameObject deleteFollow;
    /// <summary>
    /// Counts deleting passes within one chain; CheckForComboCo resets it to 0 when the chain ends.
    /// </summary>
    private int chainNum;

    // Tutorial
    private int[] tutorialStack = new int[] { 1, 3, 1, 3, 0, 2, 4, 3, 0 };

    /// <summary>
    /// Material indices given in order to the player's tutorial cubes; each tutorial inventory
    /// creation consumes the next entry.
    /// </summary>
    private int[] tutorialPlayerNums = new int[] { 0, 4, 0, 2, 1, 4 };
    /// <summary>
    /// Material indices given in order to the opponent's tutorial cubes, one entry per tutorial
    /// opponent creation.
    /// </summary>
    private int[] tutorialOpponentNums = new int[] { 0, 0, 4, 4, 1, 2 };
    /// <summary>
    /// Next unread positions in the three tutorial arrays. CreateCube reads them, and its tutorial
    /// branches or CreateTutorialStartCubes advance them after use.
    /// </summary>
    int tutorialStackCounter = 0;
    int tutorialPlayerCounter = 0;
    int tutorialOpponentCounter = 0;

    /// <summary>
    /// Sets instance and an empty list before any Start runs for scene objects, so other scripts'
    /// Start methods can already call in.
    /// </summary>
    private void Awake()
    {
        instance = this;
        gameCubesList = new List<GameObject>();
        bottomCubeIndex = -1;
        // Hides the parent's second child until a start routine activates it again.
        transform.parent.GetChild(1).gameObject.SetActive(false);
    }
    void Start()
    {
        numCubes = 24;
        cubeFaceMaterials = new List<Material>();
        // Loads all materials from the Resources folder named after the saved ActiveCube value,
        // which defaults to 1.
        cubeFaceMaterials = Resources.LoadAll<Material>("CubeMaterials/" + PlayerPrefs.GetInt("ActiveCube", 1).ToString()).ToList();
        // Drops the last loaded material and puts blackMaterial in its place, so the list keeps
        // its length and black sits at the one index random picks never reach.
        cubeFaceMaterials.RemoveAt(cubeFaceMaterials.Count - 1);
        cubeFaceMaterials.Add(blackMaterial);
    }
    /// <summary>
    /// Stacks numCubes game cubes at offsets 0.5, 1.5, … above this transform's local y, then a top
    /// cube one step higher. With 24 cubes, the top cube's offset is 24.5.
    /// </summary>
    public void CreateStartCubes()
    {
        AudioManager.instance.PlayTowerSpawn();
        transform.parent.GetChild(1).gameObject.SetActive(true);
        for (int i = 0; i < numCubes; i++)
        {
            CreateCube(new Vector3(0, transform.localPosition.y + (i + 0.5f), 0), Quaternion.identity, Vector3.one, transform, "GameCube", -1);
        }
        CreateCube(new Vector3(0, transform.localPosition.y + (numCubes + 0.5f), 0), Quaternion.identity, Vector3.one, transform, "TopCube", -1);
        // The height shown leaves out the top cube, hence Count - 1.
        cubeHeightText.text = "Tower: \n <size=60>" + (gameCubesList.Count - 1) + "</size> ";
        cubeHeightUnderline.text = cubeHeightText.text;
        GameManager.instance.gameStarted = true;
    }
    /// <summary>
    /// Builds one cube per tutorialStack entry with scripted materials, then a top cube. Unlike
    /// CreateStartCubes, it neither sets gameStarted nor copies the text to the underline.
    /// </summary>
    public void CreateTutorialStartCubes()
    {
        AudioManager.instance.PlayTowerSpawn();
        transform.parent.GetChild(1).gameObject.SetActive(true);
        for (int i = 0; i < tutorialStack.Length; i++)
        {
            CreateCube(new Vector3(0, transform.localPosition.y + (i + 0.5f), 0), Quaternion.identity, Vector3.one, transform, "TutorialCube", -1);
            // Advanced after each call because CreateCube reads
            // tutorialStack[tutorialStackCounter] for the cube it is building.
            tutorialStackCounter++;
        }
        CreateCube(new Vector3(0, transform.localPosition.y + (tutorialStack.Length + 0.5f), 0), Quaternion.identity, Vector3.one, transform, "TopCube", -1);
        cubeHeightText.text = "Tower: \n <size=60>" + (gameCubesList.Count - 1) + "</size> ";
    }


    /// <summary>
    /// Instantiates a cube, places it under theParent with the given local transform, and sets it
    /// up according to theTag. Tower tags (GameCube, TutorialCube, TopCube) append the cube to
    /// gameCubesList and reparent it to this transform. Inventory and opponent tags leave it under
    /// theParent with its detector off. An unknown tag gets no setup at all, yet still counts
    /// toward totalCubes and is returned.
    /// </summary>
    public GameObject CreateCube(Vector3 thePos, Quaternion theRot, Vector3 theScale, Transform theParent, string theTag, int pID)
    {
        GameObject theObj = Instantiate(cubePrefab, Vector3.zero, Quaternion.identity);
        theObj.transform.SetParent(theParent);
        theObj.transform.localScale = theScale;
        theObj.transform.localPosition = thePos;
        theObj.transform.localRotation = theRot;
        // Integer Random.Range excludes its upper bound, so this picks 0..Count - 2 and never the
        // final material.
        int randInd = Random.Range(0, cubeFaceMaterials.Count - 1);

        // Rerolls so the new cube neither repeats the last list entry's index nor is one higher,
        // with 0 following maxCubeInd, which keeps a freshly built stack free of matches. Example:
        // a last cube of 2 rerolls 2 and 3; a last cube of 4, with maxCubeInd 4, rerolls 4 and 0.
        // Any other last index, such as the top cube's 100, skips both loops.
        if (gameCubesList.Count > 0)
        {
            if (gameCubesList[gameCubesList.Count - 1].GetComponent<CubeScript>().matInd < maxCubeInd)
            {
                do
                {
                    randInd = Random.Range(0, cubeFaceMaterials.Count - 1);
                } while (randInd == gameCubesList[gameCubesList.Count - 1].GetComponent<CubeScript>().matInd + 1
                || randInd == gameCubesList[gameCubesList.Count - 1].GetComponent<CubeScript>().matInd);
            }
            else if (gameCubesList[gameCubesList.Count - 1].GetComponent<CubeScript>().matInd == maxCubeInd)
            {
                do
                {
                    randInd = Random.Range(0, cubeFaceMaterials.Count - 1);
                } while (randInd == 0 || randInd == gameCubesList[gameCubesList.Count - 1].GetComponent<CubeScript>().matInd);
            }
        }

        // The random index doubles as matInd, so the visible material and the matching value stay
        // in step.
        if (theTag == "GameCube")
        {
            theObj.GetComponent<CubeScript>().SetupCube(theTag, totalCubes, cubeFaceMaterials[randInd], randInd, pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(true);
            gameCubesList.Add(theObj);
            theObj.transform.SetParent(transform);
            theObj.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2).SetRelative(true);
        }
        else if (theTag == "TutorialCube")
        {
            // Tutorial tower cubes are set up as ordinary GameCubes, using the scripted index from
            // tutorialStack in place of the random one.
            theObj.GetComponent<CubeScript>().SetupCube("GameCube", totalCubes, cubeFaceMaterials[tutorialStack[tutorialStackCounter]], tutorialStack[tutorialStackCounter], pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(true);
            gameCubesList.Add(theObj);
            theObj.transform.SetParent(transform);
            theObj.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2).SetRelative(true);
        }
        else if (theTag == "TopCube")
        {
            // The top cube gets material maxCubeInd + 1 but matInd 100. Neighbor tests compare
            // against values from 0 to maxCubeInd + 1, so with maxCubeInd 4 it never counts as a
            // match. Its model is hidden.
            theObj.GetComponent<CubeScript>().SetupCube(theTag, totalCubes, cubeFaceMaterials[maxCubeInd + 1], 100, pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(true);
            gameCubesList.Add(theObj);
            theObj.transform.SetParent(transform);
            theObj.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2).SetRelative(true);
            theObj.GetComponent<CubeScript>().model.gameObject.SetActive(false);
        }
        else if (theTag == "InventoryCube")
        {
            // Inventory cubes ignore the tower rerolls above and draw again from the same range.
            randInd = Random.Range(0, cubeFaceMaterials.Count - 1);

            int mat0 = PlayerController.instance.mat0;
            int mat1 = PlayerController.instance.mat1;

            // While the player is dragging, the new cube avoids both PlayerController.mat0 and
            // mat1. The two sibling-index branches apply the same test, and a parent at any other
            // sibling index gets no reroll.
            if (PlayerController.instance.draggingObject)
            {
                if (theParent.GetSiblingIndex() == 0)
                {
                    do
                    {
                        randInd = Random.Range(0, cubeFaceMaterials.Count - 1);
                    } while (randInd == mat0 || randInd == mat1);
                }
                else if (theParent.GetSiblingIndex() == 1)
                {
                    do
                    {
                        randInd = Random.Range(0, cubeFaceMaterials.Count - 1);
                    } while (randInd == mat1 || randInd == mat0);
                }
            }
            AudioManager.instance.PlayPickup();
            theObj.GetComponent<CubeScript>().SetupCube(theTag, totalCubes, cubeFaceMaterials[randInd], randInd, pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);
        }
        else if (theTag == "OpponentCube")
        {
            randInd = Random.Range(0, cubeFaceMaterials.Count - 1);

            // While the player is dragging, the new cube avoids the index held by theParent's
            // first child.
            if (PlayerController.instance.draggingObject)
            {
                do
                {
                    randInd = Random.Range(0, cubeFaceMaterials.Count - 1);
                } while (randInd == theParent.GetChild(0).GetComponent<CubeScript>().matInd);
            }
            AudioManager.instance.PlayPickup();
            theObj.GetComponent<CubeScript>().SetupCube(theTag, totalCubes, cubeFaceMaterials[randInd], randInd, pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);
        }
        else if (theTag == "TutorialInventoryCube")
        {
            AudioManager.instance.PlayPickup();
            // Scripted player cube, set up as a normal InventoryCube with the next
            // tutorialPlayerNums entry before the counter moves on.
            theObj.GetComponent<CubeScript>().SetupCube("InventoryCube", totalCubes, cubeFaceMaterials[tutorialPlayerNums[tutorialPlayerCounter]], tutorialPlayerNums[tutorialPlayerCounter], pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);

            tutorialPlayerCounter++;
        }
        else if (theTag == "TutorialOpponentCube")
        {
            AudioManager.instance.PlayPickup();
            // Scripted opponent cube, set up as a normal OpponentCube with the next
            // tutorialOpponentNums entry.
            theObj.GetComponent<CubeScript>().SetupCube("OpponentCube", totalCubes, cubeFaceMaterials[tutorialOpponentNums[tutorialOpponentCounter]], tutorialOpponentNums[tutorialOpponentCounter], pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);
            tutorialOpponentCounter++;
        }
        else if (theTag == "NewTutorialInventoryCube")
        {
            // Same result as TutorialInventoryCube. Both tags share tutorialPlayerCounter, so
            // mixing them still walks one sequence.
            AudioManager.instance.PlayPickup();
            theObj.GetComponent<CubeScript>().SetupCube("InventoryCube", totalCubes, cubeFaceMaterials[tutorialPlayerNums[tutorialPlayerCounter]], tutorialPlayerNums[tutorialPlayerCounter], pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);
            tutorialPlayerCounter++;
        }
        else if (theTag == "NewTutorialOpponentCube")
        {
            // Same result as TutorialOpponentCube, sharing tutorialOpponentCounter with it.
            AudioManager.instance.PlayPickup();
            theObj.GetComponent<CubeScript>().SetupCube("OpponentCube", totalCubes, cubeFaceMaterials[tutorialOpponentNums[tutorialOpponentCounter]], tutorialOpponentNums[tutorialOpponentCounter], pID);
            theObj.GetComponent<CubeScript>().detector.gameObject.SetActive(false);
            tutorialOpponentCounter++;
        }
        totalCubes++;
        return theObj;
    }

    /// <summary>
    /// Drops a released cube into the gap at bottomCubeIndex. The list insert and the instant
    /// re-snap of the tower happen immediately. The cube's physics, tag, layer and match check wait
    /// for the 0.75 s move tween to finish.
    /// </summary>
    public void InsertCubeInTower(GameObject insertedCube)
    {
        objToCheck = insertedCube;
        // The target, bottomCubeIndex + 0.5, is the resting height of the gap opened by
        // MoveBlocksOutOfTheWay.
        insertedCube.transform.DOLocalMove(new Vector3(0, bottomCubeIndex + 0.5f, 0), 0.75f, false).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // Looked up at landing time, so the match check starts from the cube's actual index in
            // the list.
            bottomCubeIndex = gameCubesList.IndexOf(insertedCube);

            // Releases the cube from the sphere joint of whichever side carried it, chosen by
            // playerId 0 or 1.
            if (insertedCube.GetComponent<CubeScript>().playerId == 0)
            {
                PlayerController.instance.playerSphere.GetComponent<Joint>().connectedBody = null;
            }
            else if (insertedCube.GetComponent<CubeScript>().playerId == 1)
            {
                OpponentController.instance.opponentSphere.GetComponent<Joint>().connectedBody = null;
            }
            insertedCube.GetComponent<Rigidbody>().drag = 0;
            // Position Z and all rotations are frozen and the body is made kinematic, so physics
            // forces stop moving it inside the tower.
            insertedCube.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            insertedCube.transform.SetParent(transform);
            insertedCube.GetComponent<Rigidbody>().isKinematic = true;
            // Tagged GameCube, detector enabled and moved to the Default layer, so from here it is
            // handled like any other tower cube.
            insertedCube.tag = "GameCube";
            insertedCube.GetComponent<CubeScript>().detector.gameObject.SetActive(true);
            insertedCube.layer = LayerMask.NameToLayer("Default");
            insertedCube.GetComponent<CubeScript>().model.gameObject.layer = LayerMask.NameToLayer("Default");
            insertedCube.transform.GetChild(0).DOScale(1, 0.4f);
            // The gap is closed, so the next hover starts a fresh lift.
            lifting = false;
            DropGameCubes();

            // Match checking waits for this 0.4 s scale tween, so clears start after the landing
            // animation.
            insertedCube.transform.DOScale(1, 0.4f).OnComplete(() =>
            {
                CheckForCombo();
            });
        });

        // Runs right away, before the tween completes, so the callback's IndexOf finds the cube.
        // List.Insert throws unless bottomCubeIndex is in 0..Count.
        gameCubesList.Insert(bottomCubeIndex, insertedCube);
        bottomCubeIndex = gameCubesList.IndexOf(insertedCube);
        // Snaps every cube to its resting height at once, then orders the hierarchy to match the
        // list.
        TryToFixCubes();
        CorrectHierarchyOrder();
    }

    /// <summary>
    /// Spawns connect particles and a pop at the cube at indexToDelete. Callers run it before
    /// destroying that cube, because the position is read from the list.
    /// </summary>
    void SpawnCubeConnect(int indexToDelete)
    {
        GameObject particles = Instantiate(connectParticlePrefab);
        particles.transform.position = gameCubesList[indexToDelete].transform.position;
        AudioManager.instance.PlayCubePop();
    }

    /// <summary>
    /// Same as SpawnCubeConnect, but with the super particle prefab.
    /// </summary>
    void SpawnSpecialConnect(int indexToDelete)
    {
        GameObject particles = Instantiate(superParticlePrefab);
        particles.transform.position = gameCubesList[indexToDelete].transform.position;
        AudioManager.instance.PlayCubePop();
    }

    /// <summary>
    /// Applies one match shape around indexToDelete, which callers always pass as bottomCubeIndex:
    /// 1 and 2 above, -1 and -2 below, 3 and -3 both sides, 4, 5 and 6 around a super cube. With
    /// shouldDelete false, most branches only play a match sound as a preview. Otherwise it
    /// destroys cubes, scores, and moves bottomCubeIndex and objToCheck to the next cube to test.
    /// It sets combo when another pass may find more. Lists of 3 or 4 entries are treated first as
    /// end cases that call SetWonText.
    /// </summary>
    void DeleteAndInsert(int mult, int indexToDelete, bool shouldDelete)
    {
        // 4 Cube tower
        if (gameCubesList.Count == 4 && mult == 3)
        {
            // With four entries the last is the top cube, so indices 0..2 are all the game cubes.
            // Clearing them calls SetWonText.
            combo = false;
            if (shouldDelete)
            {
                print(1);
                Destroy(gameCubesList[2]);
                Destroy(gameCubesList[1]);
                Destroy(gameCubesList[0]);
                gameCubesList.RemoveAll(cube => cube == null);
                ScoreManager.instance.UpdateScore(3);
                ScoreManager.instance.UpdateCubesSplit(3);
                ScoreManager.instance.SetWonText();
            }
            else
            {
                AudioManager.instance.PlayMatch3();
            }
        }
        else if (gameCubesList.Count == 3 && mult != 3 && mult != 5 && mult != 6)
        {
            combo = false;
            if (shouldDelete)
            {
                print(2);
                SpawnCubeConnect(indexToDelete);
                Destroy(gameCubesList[1]);
                Destroy(gameCubesList[0]);
                gameCubesList.RemoveAll(cube => cube == null);
                ScoreManager.instance.UpdateScore(1);
                ScoreManager.instance.UpdateCubesSplit(2);
                ScoreManager.instance.SetWonText();
            }
            else
            {
                AudioManager.instance.PlayMatch2();
            }
        }
        else if (gameCubesList.Count == 4 && mult == -3)
        {
            // On a four-entry list, the three cubes around bottomCubeIndex are all the game cubes.
            combo = false;
            if (shouldDelete)
            {
                print(3);
                SpawnCubeConnect(indexToDelete);
                DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                DestroyImmediate(gameCubesList[bottomCubeIndex]);
                DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
                gameCubesList.RemoveAll(cube => cube == null);
                ScoreManager.instance.UpdateScore(3);
                ScoreManager.instance.UpdateCubesSplit(3);
                ScoreManager.instance.SetWonText();
            }
            else
            {
                AudioManager.instance.PlayMatch3();
            }
        }
        else if (gameCubesList.Count == 4 && mult == 4)
        {
            // This branch acts without checking shouldDelete.
            print(4);
            SpawnSpecialConnect(indexToDelete);
            SpawnSpecialConnect(bottomCubeIndex + 1);
            SpawnSpecialConnect(bottomCubeIndex - 1);
            // Each DestroyImmediate leaves its slot in the list, so bottomCubeIndex ± 1 still
            // point at the original neighbors until RemoveAll compacts it.
            DestroyImmediate(gameCubesList[bottomCubeIndex]);
            DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
            DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
            gameCubesList.RemoveAll(cube => cube == null);
            ScoreManager.instance.UpdateScore(3);
            ScoreManager.instance.UpdateCubesSplit(3);
            AudioManager.instance.PlaySCmatch(3);
            AudioManager.instance.PlayRandom(1);
            AudioManager.instance.PlayMatch3();
            ScoreManager.instance.SetWonText();
        }
        else
        {
            // Three entries with super code 5 or 6: destroys the super cube, the entry above it,
            // and the one below when there is one.
            if (gameCubesList.Count == 3 && (mult == 5 || mult == 6))
            {
                print(5);
                SpawnSpecialConnect(indexToDelete);
                SpawnSpecialConnect(bottomCubeIndex + 1);
                if (bottomCubeIndex - 1 >= 0) SpawnSpecialConnect(bottomCubeIndex - 1);
                DestroyImmediate(gameCubesList[bottomCubeIndex]);
                DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                if (bottomCubeIndex - 1 >= 0) DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
                gameCubesList.RemoveAll(cube => cube == null);
                ScoreManager.instance.UpdateScore(3);
                ScoreManager.instance.UpdateCubesSplit(3);
                AudioManager.instance.PlaySCmatch(3);
                AudioManager.instance.PlayRandom(1);
                AudioManager.instance.PlayMatch3();
                ScoreManager.instance.SetWonText();
            }
            else if (gameCubesList.Count > 3)
            {
                // Code 3 means a cube two away repeats the value of the adjacent neighbor, so a
                // run can form again. The neighbors go now and the center is kept in deleteFollow;
                // after RemoveAll it sits at indexToDelete - 1 as objToCheck. Example: indices 4,
                // 5 and 6 hold 1, 2 and 3, and index 7 holds 3. Clearing 4 and 6 puts the center
                // at 4, beside the second 3.
                if (mult == 3)
                {
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                        deleteFollow = gameCubesList[bottomCubeIndex];
                        DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);

                        gameCubesList.RemoveAll(cube => cube == null);
                        ScoreManager.instance.UpdateScore(3);
                        ScoreManager.instance.UpdateCubesSplit(3);
                        bottomCubeIndex = indexToDelete - 1;
                        objToCheck = gameCubesList[bottomCubeIndex];
                        print(6);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }
                else if (mult == -3)
                {
                    // Code -3 means no cube two away repeats a neighbor, so all three go. The cube
                    // that was just above the run slides to indexToDelete - 1 and is checked next
                    // against the cube below it.
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
                        gameCubesList.RemoveAll(cube => cube == null);
                        ScoreManager.instance.UpdateScore(3);
                        ScoreManager.instance.UpdateCubesSplit(3);
                        bottomCubeIndex = indexToDelete - 1;
                        objToCheck = gameCubesList[bottomCubeIndex];
                        print(7);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }
                else if (mult == 4)
                {
                    combo = false;
                    if (shouldDelete)
                    {
                        SpawnSpecialConnect(indexToDelete);
                        SpawnSpecialConnect(bottomCubeIndex + 1);
                        SpawnSpecialConnect(bottomCubeIndex - 1);
                        DestroyImmediate(gameCubesList[bottomCubeIndex]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
                        gameCubesList.RemoveAll(cube => cube == null);
                        ScoreManager.instance.UpdateScore(3);
                        ScoreManager.instance.UpdateCubesSplit(3);
                        bottomCubeIndex = indexToDelete - 1;
                        objToCheck = gameCubesList[bottomCubeIndex];
                        AudioManager.instance.PlaySCmatch(3);
                        AudioManager.instance.PlayRandom(1);
                        AudioManager.instance.PlayMatch3();
                        print(8);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }
                else if (mult == 5)
                {
                    combo = false;
                    if (shouldDelete)
                    {
                        SpawnSpecialConnect(indexToDelete);
                        SpawnSpecialConnect(bottomCubeIndex + 1);
                        DestroyImmediate(gameCubesList[bottomCubeIndex]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex + 1]);
                        gameCubesList.RemoveAll(cube => cube == null);
                        ScoreManager.instance.UpdateScore(3);
                        ScoreManager.instance.UpdateCubesSplit(3);
                        bottomCubeIndex = indexToDelete;
                        objToCheck = gameCubesList[bottomCubeIndex];
                        AudioManager.instance.PlaySCmatch(2);
                        AudioManager.instance.PlayRandom(1);
                        AudioManager.instance.PlayMatch3();
                        print(9);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }
                else if (mult == 6)
                {
                    combo = false;
                    if (shouldDelete)
                    {
                        SpawnSpecialConnect(indexToDelete);
                        SpawnSpecialConnect(bottomCubeIndex - 1);
                        DestroyImmediate(gameCubesList[bottomCubeIndex]);
                        DestroyImmediate(gameCubesList[bottomCubeIndex - 1]);
                        gameCubesList.RemoveAll(cube => cube == null);
                        ScoreManager.instance.UpdateScore(3);
                        ScoreManager.instance.UpdateCubesSplit(3);
                        bottomCubeIndex = indexToDelete - 1;
                        objToCheck = gameCubesList[bottomCubeIndex];
                        AudioManager.instance.PlaySCmatch(2);
                        AudioManager.instance.PlayRandom(1);
                        AudioManager.instance.PlayMatch3();
                        print(10);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }
                else if (mult == 2)
                {
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        ScoreManager.instance.UpdateScore(1);
                        DestroyImmediate(gameCubesList[indexToDelete + 1]);
                        DestroyImmediate(gameCubesList[indexToDelete]);
                        ScoreManager.instance.UpdateCubesSplit(2);
                        bottomCubeIndex = indexToDelete;
                        gameCubesList.RemoveAll(cube => cube == null);
                        objToCheck = gameCubesList[bottomCubeIndex];
                        print(11);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch2();
                    }
                }
                else if (mult == -2)
                {
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        ScoreManager.instance.UpdateScore(1);
                        DestroyImmediate(gameCubesList[indexToDelete]);
                        DestroyImmediate(gameCubesList[indexToDelete - 1]);
                        ScoreManager.instance.UpdateCubesSplit(2);
                        bottomCubeIndex = indexToDelete - 1;
                        gameCubesList.RemoveAll(cube => cube == null);
                        objToCheck = gameCubesList[bottomCubeIndex];
                        print(12);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch2();
                    }
                }
                else if (mult == 1)
                {
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        DestroyImmediate(gameCubesList[indexToDelete + 1]);
                        gameCubesList.RemoveAt(indexToDelete + 1);
                        ScoreManager.instance.UpdateCubesSplit(1);
                        bottomCubeIndex = gameCubesList.IndexOf(objToCheck);
                        objToCheck = gameCubesList[bottomCubeIndex];
                        ScoreManager.instance.UpdateScore(1);
                        print(13);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch2();
                    }
                }
                else if (mult == -1)
                {
                    combo = true;
                    if (shouldDelete)
                    {
                        SpawnCubeConnect(indexToDelete);
                        Destroy(gameCubesList[indexToDelete - 1]);
                        gameCubesList.RemoveAt(indexToDelete - 1);
                        bottomCubeIndex = gameCubesList.IndexOf(objToCheck);
                        objToCheck = gameCubesList[bottomCubeIndex];
                        ScoreManager.instance.UpdateScore(1);
                        ScoreManager.instance.UpdateCubesSplit(1);
                        print(14);
                    }
                    else
                    {
                        AudioManager.instance.PlayMatch3();
                    }
                }

                // Puts objToCheck back at indexToDelete when the clear left it outside the list.
                if (shouldDelete && !gameCubesList.Contains(objToCheck))
                {
                    gameCubesList.Insert(indexToDelete, objToCheck);
                }

            }
        }
        // Every path, the preview included, ends by tweening the tower to its list order.
        DropGameCubes();
    }

    /// <summary>
    /// Compares objToCheck, with value m at bottomCubeIndex, against its neighbors and passes the
    /// shape found to DeleteAndInsert. The outer branches test in order: above is m + 1; below is m
    /// - 1; m is maxCubeInd with 0 above; m is 0 with maxCubeInd below. Only the first that holds
    /// runs. Does nothing once GameManager reports game over.
    /// </summary>
    void CheckForConnection(bool shouldDelete)
    {
        if (!GameManager.instance.gameOver)
        {
            // Only deleting passes count toward the chain.
            if (shouldDelete)
                chainNum++;

            // 1 row combo
            if (bottomCubeIndex + 1 < gameCubesList.Count && gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd == objToCheck.GetComponent<CubeScript>().matInd + 1)
            {
                // Below also fits (m - 1, or maxCubeInd under a 0), so there is a three-cube run.
                if (bottomCubeIndex - 1 >= 0 && (gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd == objToCheck.GetComponent<CubeScript>().matInd - 1 || objToCheck.GetComponent<CubeScript>().matInd == 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd == maxCubeInd))
                {
                    // Picks 3 when a cube two away repeats its adjacent neighbor's value, and -3
                    // otherwise. The inner branches cover an end of the list being missing on one
                    // side.
                    if (bottomCubeIndex - 2 >= 0 && bottomCubeIndex + 2 < gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd - 1 && gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd + 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else if (bottomCubeIndex - 2 >= 0 && bottomCubeIndex + 2 >= gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd - 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else if (bottomCubeIndex - 2 < 0 && bottomCubeIndex + 2 < gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd + 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else
                    {
                        // No cube two away on either side, so this is a plain -3.
                        DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                    }
                }
                else
                {
                    // Only the upper neighbor fits. Code 2 is sent unless the cube beyond it has
                    // the same value, which gives 1 so the chain can continue.
                    if (bottomCubeIndex + 2 < gameCubesList.Count && gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd != gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd)
                    {
                        DeleteAndInsert(2, bottomCubeIndex, shouldDelete);
                    }
                    else if (bottomCubeIndex + 2 >= gameCubesList.Count)
                    {
                        DeleteAndInsert(2, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(1, bottomCubeIndex, shouldDelete);
                    }
                }
            }
            else if (bottomCubeIndex - 1 >= 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd == objToCheck.GetComponent<CubeScript>().matInd - 1)
            {
                // The lower neighbor fits; an upper neighbor that also fits makes a three-cube
                // run, chosen as above.
                if (bottomCubeIndex + 1 < gameCubesList.Count && (gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd == objToCheck.GetComponent<CubeScript>().matInd + 1 || gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd == 0 && objToCheck.GetComponent<CubeScript>().matInd == maxCubeInd))
                {
                    if (bottomCubeIndex - 2 >= 0 && bottomCubeIndex + 2 < gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd - 1 && gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd + 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else if (bottomCubeIndex - 2 >= 0 && bottomCubeIndex + 2 >= gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd - 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else if (bottomCubeIndex - 2 < 0 && bottomCubeIndex + 2 < gameCubesList.Count)
                    {
                        if (gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd + 1)
                        {
                            DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                        }
                        else
                        {
                            DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                        }
                    }
                    else
                    {
                        // With no cube two away on either side, this branch sends 1, so only the
                        // upper neighbor is cleared.
                        DeleteAndInsert(1, bottomCubeIndex, shouldDelete);
                    }
                }
                else
                {
                    // Only the lower neighbor fits: code -2, or -1 when the cube below it shares
                    // its value.
                    if (bottomCubeIndex - 2 >= 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd != gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd)
                    {
                        DeleteAndInsert(-2, bottomCubeIndex, shouldDelete);
                    }
                    else if (bottomCubeIndex - 2 < 0)
                    {
                        DeleteAndInsert(-2, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(-1, bottomCubeIndex, shouldDelete);
                    }
                }
            }
            else if (bottomCubeIndex + 1 < gameCubesList.Count && gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd == 0 && objToCheck.GetComponent<CubeScript>().matInd == maxCubeInd)
            {
                // Wraparound upward, with m at maxCubeInd and 0 above. The cube below completes a
                // run when it is m - 1.
                if (bottomCubeIndex - 1 >= 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd == objToCheck.GetComponent<CubeScript>().matInd - 1)
                {
                    // The test for 3 compares the cube two above with 0, the wrapped successor.
                    if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd - 1 && gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != 0)
                    {
                        DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                    }
                }
                else
                {
                    if (bottomCubeIndex + 2 < gameCubesList.Count && gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd != gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd)
                    {
                        DeleteAndInsert(2, bottomCubeIndex, shouldDelete);
                    }
                    else if (bottomCubeIndex + 2 >= gameCubesList.Count)
                    {
                        DeleteAndInsert(2, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(1, bottomCubeIndex, shouldDelete);
                    }
                }
            }
            else if (bottomCubeIndex - 1 >= 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd == maxCubeInd && objToCheck.GetComponent<CubeScript>().matInd == 0)
            {
                // Wraparound downward, with m at 0 and maxCubeInd below. An upper neighbor of 1
                // completes a run.
                if (bottomCubeIndex + 1 < gameCubesList.Count && gameCubesList[bottomCubeIndex + 1].GetComponent<CubeScript>().matInd == 1)
                {
                    if (gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd != maxCubeInd && gameCubesList[bottomCubeIndex + 2].GetComponent<CubeScript>().matInd != objToCheck.GetComponent<CubeScript>().matInd + 2)
                    {
                        DeleteAndInsert(-3, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(3, bottomCubeIndex, shouldDelete);
                    }
                }
                else
                {
                    if (bottomCubeIndex - 2 >= 0 && gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().matInd != gameCubesList[bottomCubeIndex - 2].GetComponent<CubeScript>().matInd)
                    {
                        DeleteAndInsert(-2, bottomCubeIndex, shouldDelete);
                    }
                    else if (bottomCubeIndex - 2 < 0)
                    {
                        DeleteAndInsert(-2, bottomCubeIndex, shouldDelete);
                    }
                    else
                    {
                        DeleteAndInsert(-1, bottomCubeIndex, shouldDelete);
                    }
                }
            }
            else if (combo)
            {
                // No fresh match. If a mult 3 clear kept a center cube, it is destroyed now with a
                // pop at bottomCubeIndex, objToCheck is refreshed and the tower drops. combo stays
                // true, so the loop runs one more pass; otherwise the chain ends.
                if (deleteFollow != null)
                {
                    SpawnCubeConnect(bottomCubeIndex);
                    DestroyImmediate(deleteFollow);
                    gameCubesList.RemoveAll(cube => cube == null);
                    objToCheck = gameCubesList[bottomCubeIndex];
                    DropGameCubes();
                }
                else
                {
                    combo = false;
                }
            }
        }
    }

    void CheckForCombo()
    {
        // Starts the coroutine, since the tween callback cannot yield.
        StartCoroutine(CheckForComboCo());
    }

    /// <summary>
    /// A super cube clears its neighbors at once with code 4, 6 or 5, chosen by its position, then
    /// gets one deleting pass. A normal cube first gets a preview pass that only plays sounds.
    /// Deleting passes then follow 0.325 s apart: at least one, and more while combo stays true.
    /// The chain counter is then reset and the turn advances unless smoothNextTurn is set.
    /// </summary>
    IEnumerator CheckForComboCo()
    {
        if (objToCheck.GetComponent<CubeScript>().super)
        {
            // Code 4 needs a cube below and an upper neighbor that is not the last entry. Code 6
            // covers a super cube whose upper neighbor is the last entry, and 5 covers one at the
            // bottom.
            if (bottomCubeIndex - 1 >= 0 && bottomCubeIndex + 2 < gameCubesList.Count)
            {
                DeleteAndInsert(4, bottomCubeIndex, true);
            }
            else if (bottomCubeIndex - 1 >= 0 && bottomCubeIndex + 2 >= gameCubesList.Count)
            {
                DeleteAndInsert(6, bottomCubeIndex, true);
            }
            else
            {
                DeleteAndInsert(5, bottomCubeIndex, true);
            }
            CheckForConnection(true);
        }
        else
        {
            CheckForConnection(false);
            do
            {
                yield return new WaitForSeconds(0.325f);
                CheckForConnection(true);
            } while (combo);
        }
        chainNum = 0;
        if (!GameManager.instance.smoothNextTurn)
        {
            GameManager.instance.NextTurn();
        }
    }

    /// <summary>
    /// Receives the tower cube the dragged cube is over and opens or slides the gap that
    /// InsertCubeInTower fills. Cubes outside the list, or already at bottomCubeIndex, are ignored.
    /// </summary>
    public void MoveBlocksOutOfTheWay(GameObject cubeToMove)
    {
        if (gameCubesList.IndexOf(cubeToMove) != bottomCubeIndex && gameCubesList.IndexOf(cubeToMove) != -1)
        {
            // First hover: every cube from the hovered one upward rises one step to i + 1.5,
            // opening a gap at the hovered cube's resting height. Example: hovering index 2 in a
            // six-entry list raises cubes 2..5 to 3.5..6.5.
            if (!lifting)
            {
                lifting = true;
                bottomCubeIndex = gameCubesList.IndexOf(cubeToMove);

                // i = all the cubes that are above the cube we are trying to pull out
                for (int i = bottomCubeIndex; i < gameCubesList.Count; i++)
                {
                    gameCubesList[i].GetComponent<CubeScript>().Move(i + 1.5f, 0.25f);
                }
            }
            else
            {
                // The gap moves down one step. The cube just below it rises to bottomCubeIndex +
                // 0.5, cubes further down snap to rest, and bottomCubeIndex drops by one rather
                // than jumping to the hovered index. Example: with the gap at 5, cube 4 rises to
                // 5.5 and the gap is now at 4.
                if (bottomCubeIndex > gameCubesList.IndexOf(cubeToMove))
                {
                    if (bottomCubeIndex < gameCubesList.Count && bottomCubeIndex >= 0)
                    {
                        gameCubesList[bottomCubeIndex - 1].GetComponent<CubeScript>().Move(bottomCubeIndex + 0.5f, 0.25f);

                        for (int i = 0; i < bottomCubeIndex - 1; i++)
                        {
                            gameCubesList[i].GetComponent<CubeScript>().MoveToEndPosNow(i + 0.5f);
                        }
                    }

                    // Lowered by one, but never below 0.
                    if (bottomCubeIndex - 1 >= 0)
                    {
                        bottomCubeIndex = bottomCubeIndex - 1;
                    }
                    else
                    {
                        bottomCubeIndex = 0;
                    }
                }
                else
                {
                    // The gap moves up. The raised cube at bottomCubeIndex returns to its resting
                    // height, and the gap index becomes the hovered cube's.
                    if (bottomCubeIndex >= 0)
                    {
                        gameCubesList[bottomCubeIndex].GetComponent<CubeScript>().Move(bottomCubeIndex + 0.5f, 0.25f);
                    }

                    bottomCubeIndex = gameCubesList.IndexOf(cubeToMove);
                }
            }
        }
    }

    /// <summary>
    /// Tweens each cube to i + 0.5 over 0.5 s, so gaps left by clears close. It also orders the
    /// hierarchy to match the list and refreshes the height text, which excludes the top cube.
    /// </summary>
    public void DropGameCubes()
    {
        for (int i = 0; i < gameCubesList.Count; i++)
        {
            gameCubesList[i].GetComponent<CubeScript>().Move(i + 0.5f, 0.5f);
            gameCubesList[i].transform.SetSiblingIndex(i);
        }
        cubeHeightText.text = "Tower: \n <size=60>" + (gameCubesList.Count - 1) + "</size> ";
        if (TutorialScript.instance == null) cubeHeightUnderline.text = cubeHeightText.text;
    }

    /// <summary>
    /// Sets each cube's sibling index to its list index, so the hierarchy order matches the tower
    /// order.
    /// </summary>
    public void CorrectHierarchyOrder()
    {
        for (int i = 0; i < gameCubesList.Count; i++)
        {
            gameCubesList[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Snaps each cube to its resting height at once through MoveToEndPosNow, with no tween.
    /// </summary>
    public void TryToFixCubes()
    {
        for (int i = 0; i < gameCubesList.Count; i++)
        {
            gameCubesList[i].GetComponent<CubeScript>().MoveToEndPosNow(i + 0.5f);
        }
    }

    /// <summary>
    /// Runs on this CubeManager, so stopping this component's coroutines is what ends the cycling.
    /// </summary>
    public void ScrollMaterials(GameObject theCube, int curMat)
    {
        StartCoroutine(ScrollMaterialsCo(theCube, curMat));
    }

    /// <summary>
    /// Cycles theCube through 0..maxCubeInd every 0.1 s, skipping the index it had at the start. It
    /// sets both the material and matInd, so matching follows what is shown. Example with
    /// maxCubeInd 4 and a start of 2: 3, 4, 0, 1, 3, … The loop has no exit of its own.
    /// </summary>
    IEnumerator ScrollMaterialsCo(GameObject theCube, int curMat)
    {
        int initialMat = theCube.GetComponent<CubeScript>().matInd;
        print(initialMat);
        while (true)
        {
            // Steps past initialMat, wrapping from maxCubeInd to 0, so the starting index never
            // shows again while cycling.
            do
            {
                if (curMat < maxCubeInd)
                {
                    curMat++;
                }
                else
                {
                    curMat = 0;
                }
            } while (curMat == initialMat);
            theCube.GetComponent<CubeScript>().model.GetComponent<Renderer>().material = cubeFaceMaterials[curMat];
            theCube.GetComponent<CubeScript>().matInd = curMat;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
