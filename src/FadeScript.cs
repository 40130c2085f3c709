using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FadeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
