/*
 * On first selection, sets its first child's pivot to newpivot; later selections do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CorrectCaret : MonoBehaviour, ISelectHandler
{
	private bool alreadyFixed;
	public Vector2 newpivot;

	public void OnSelect(BaseEventData eventData)
	{
		if (alreadyFixed)
		{
			return;
		}

		alreadyFixed = true;
		transform.GetChild(0).GetComponent<RectTransform>().pivot = newpivot;
	}
}
