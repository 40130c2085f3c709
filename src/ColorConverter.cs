/*
 * Converts colour channels between the 0–255 range and Unity's 0–1 float range; 51 maps to 0.2 and
 * back.
 */
using UnityEngine;

public class ColorConverter
{
	public static float RGBToFloat (int value)
	{
		return (float)value / 255;
	}

	public static Color RGBToFloat(float r, float g, float b)
	{
		r /= 255f;
		g /= 255f;
		b /= 255f;
		return new Color(r, g, b);
	}

	public static float FloatToRGB (float value)
	{
		return 255 * value;
	}

	public static Color FloatToRGB(float r, float g, float b)
	{
		return new Color(255*r, 255*g, 255*b);
	}
}
