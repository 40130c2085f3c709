using UnityEngine;

	/// <summary>
	/// Directions for swipe detection.
	/// </summary>
	public enum SwipeDirection
	{
		None,
		Up,
		UpRight,
		Right,
		DownRight,
		Down,
		DownLeft,
		Left,
		UpLeft
	};
