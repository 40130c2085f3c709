/*
 * Holds one cube's identity and look, and drives its vertical movement with a DOTween sequence.
 * SetupCube must run first: it sets the fields, adds the name suffix and creates the sequence that
 * the move methods kill. StartRandomize snapshots the current material for RestoreToOriginalMat.
 */
using UnityEngine;
using DG.Tweening;

public class CubeScript : MonoBehaviour
{

    public int id = 0;
    public Transform model;
    public Transform detector;
    public GameObject magicPS;
    public int matInd = 0;
    public int playerId = 1;
    public int origMatInd = 0;
    public Material origMat;
    public bool super = false;

    Sequence mytween;


    public void SetupCube(string theTag, int theId, Material theMat, int matIndex, int pID)
    {
        model.GetComponent<Renderer>().material = theMat;
        tag = theTag;
        id = theId;
        matInd = matIndex;
        playerId = pID;
        name += " id:" + id + " matID:" + matInd;
        mytween = DOTween.Sequence();
    }

    public void Move(float yPos, float time)
    {
        // Stopping the running drop first keeps two drops from overlapping; once killed the
        // sequence no longer plays, so a new one is built.
        mytween.Kill(false);
        if (mytween.IsPlaying() == false)
        {
            mytween = DOTween.Sequence().Append(transform.DOMoveY(yPos, time * 1.15f).SetEase(Ease.OutBounce));
        }
    }

    public void MoveToEndPosNow(float yPos)
    {
        mytween.Kill(false);
        if (mytween.IsPlaying() == false)
        {
            mytween = DOTween.Sequence().Append(transform.DOMoveY(yPos, 0f));
        }
    }

    public void RestoreToOriginalMat()
    {
        model.GetComponent<Renderer>().material = origMat;
        matInd = origMatInd;

        // This cuts the name at the " id:" suffix added by SetupCube and rebuilds it with the
        // restored index, so it fails if SetupCube never ran.
        name = name.Substring(0, name.IndexOf(" id:")) + " id:" + id + " matID:" + matInd;
    }

    public void StartRandomize()
    {
        origMatInd = matInd;
        origMat = model.GetComponent<Renderer>().material;
    }

}
