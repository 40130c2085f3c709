/*
 * Trigger on a child collider. Through CubeManager, it moves the grandparent's blocks aside when
 * an opponent cube enters, or an inventory cube enters above the bottom 20% of the screen. When an
 * inventory cube leaves within that strip, it drops the cubes and clears lifting.
 */
using UnityEngine;
using UnityEngine.Events;

public class CubeHeightDetector : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if ((other.tag == "InventoryCube" && Camera.main.ScreenToViewportPoint (Input.mousePosition).y > 0.2f) || other.tag == "OpponentCube")
		{
			CubeManager.instance.MoveBlocksOutOfTheWay (transform.parent.parent.gameObject);
		}
	}
	void OnTriggerExit (Collider other)
	{
		if(other.tag == "InventoryCube")
		{
			if(Camera.main.ScreenToViewportPoint(Input.mousePosition).y <= 0.2f) {
				CubeManager.instance.DropGameCubes ();
				CubeManager.instance.lifting = false;
			}
		}
	}
}
