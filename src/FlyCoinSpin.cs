using UnityEngine;
using DG.Tweening;

public class FlyCoinSpin : MonoBehaviour {

	float speed = 10f;

	// Update is called once per frame
	void Update () {
		transform.Rotate (Vector3.up * speed);
	}
}
