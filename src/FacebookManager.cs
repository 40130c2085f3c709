/*
 * Exposes itself through a static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class FacebookManager : MonoBehaviour {

	public static FacebookManager instance;
    // Use this for initialization
	void Awake()
	{
		instance = this;
	}
}
