using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinPanelScript : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
