using UnityEngine;

public class DestroyAfter : MonoBehaviour {

	public float time = 1f;
	// Use this for initialization
	void Start () {
		Destroy (gameObject, time);
	}

}
