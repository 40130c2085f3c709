/*
 * Keeps a static reference to the last-awoken controller in instance.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	void Awake()
	{
		instance = this;
	}

	public static CameraController instance;
}
