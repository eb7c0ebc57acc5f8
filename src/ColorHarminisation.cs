/*
 * Static helpers that make random colours for palettes. Most pick a hue by some rule and convert
 * it with HSVToRGB, while the others scale or blend colours they are given. GetCyclicHSV keeps a
 * static counter, so its result depends on how many times it has been called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorHarminisation  {
	private const float begin1 = 0.094444446f;
	private const float end1 = 0.29722223f;
	private const float begin2 = 0.34444445f;
	private const float end2 = 0.50277776f;
	private static int passIdx = 2;

	/// <summary>
	/// Hues come from three bands of widths rangeAngle0..2 laid end to end; the second band is
	/// shifted by offsetAngle1 and the third by offsetAngle2, after one random start shared by the
	/// list. With widths of 30 and offsets of 120 and 240, a draw of 45 becomes start + 165
	/// degrees.
	/// </summary>
	public static List<Color> GenerateColors_Harmony(int color, float offsetAngle1, float offsetAngle2, float rangeAngle0, float rangeAngle1, float rangeAngle2, float saturation, float luminance)
	{
		List<Color> listColors = new List<Color>();
		float startAngle = UnityEngine.Random.value * 360;  
		for (int i = 0; i< color; i++)
		{
			float rand = UnityEngine.Random.value * (rangeAngle0+rangeAngle1+rangeAngle2);
			if (rand > rangeAngle0)
			{
				if (rand < (rangeAngle0 +rangeAngle1))
				{
					rand += offsetAngle1;
				}
				else
				{
					rand += offsetAngle2;
				}
			}
			listColors.Add (HSVToRGB (((startAngle + rand)  / 360.0f) % 1, saturation, luminance));
		}
		return listColors;
	}
	
	/// <summary>
	/// Redraws the hue until it lies outside both open ranges (begin1, end1) and (begin2, end2).
	/// </summary>
	public static Color GetRandomHSV(float saturation, float light)
	{
		float rand = UnityEngine.Random.value;
		while ((rand > begin1 && rand < end1) || (rand > begin2 && rand < end2))
		{
			rand = UnityEngine.Random.value;
		}
		return HSVToRGB (rand, saturation, light);
	}
	
	/// <summary>
	/// passIdx starts at 2, so the first call uses case 2 before the six cases repeat. Cases 0 to 2
	/// centre on hues 0.556, 0.667 and 0.833 with ±1/18 jitter, and cases 3 to 5 centre on 0, 1/6
	/// and 11/36 with ±1/72 jitter.
	/// </summary>
	public static Color GetCyclicHSV(float saturation, float light)
	{
		float angle = 0;
		if (passIdx % 6 == 0)
		{
			angle = (2.0f / 3.0f) - ((1.0f / 6.0f) / 3) * 2 + (UnityEngine.Random.value - 0.5f) * 2 * ( 1.0f / 6.0f) / 3;
		}
		else if (passIdx % 6 == 1)
		{
			angle = (2.0f / 3.0f) + (UnityEngine.Random.value - 0.5f) * 2 * ( 1.0f / 6.0f) / 3;
		}
		else if (passIdx % 6 == 2)
		{
			angle = (2.0f / 3.0f) + ((1.0f / 6.0f) / 3) *3 + (UnityEngine.Random.value - 0.5f) * 2 * ( 1.0f / 6.0f) / 3;
		}
		else if (passIdx % 6 == 3)
		{
			angle = (1 + (UnityEngine.Random.value - 0.5f) * 2 * 0.25f/ 6.0f / 3) % 1;
		}
		else if (passIdx % 6 == 4)
		{
			angle = (1.0f /6.0f + (UnityEngine.Random.value - 0.5f) * 2 * 0.25f/ 6.0f / 3) % 1;
		}
		else if (passIdx % 6 == 5)
		{
			angle = ((1.0f / 6.0f)+ (5.0f / 36.0f) + (UnityEngine.Random.value - 0.5f) * 2 * 0.25f/ 6.0f / 3) % 1;
		}
		passIdx++;
		return HSVToRGB (angle, saturation, light);
	}
	
	public static Color GetRandomColorFromColor(Color color)
	{
		float rand = UnityEngine.Random.Range(0f, 1.0f);
		float lum = (color.r + color.g + color.b) / 3f;
		// target is lum shifted randomly within ±rand; scaling every channel by target / lum keeps
		// their proportions, and the result is not clamped. Black has no proportions to keep and
		// gives the grey of the target.
		float target = lum + 2 * (UnityEngine.Random.value) * rand - rand;
		if (lum == 0f)
			return new Color(target, target, target, 1);
		float ratio = target / lum;
		return new Color {r = color.r * ratio, g = color.g * ratio, b = color.b * ratio, a = 1};
	}
	
	public static Color RandomMix(Color color1, Color color2, Color color3, float greyControl)
	{
		// One weight, chosen at random, is scaled by greyControl; all three are then normalised to
		// sum 1, so the result is a weighted average of the inputs.
		int idx = UnityEngine.Random.Range(0, 3);
		float rand1 = idx == 0 ? (UnityEngine.Random.value) * greyControl : (UnityEngine.Random.value);
		float rand2 = idx == 1 ? (UnityEngine.Random.value) * greyControl : (UnityEngine.Random.value);
		float rand3 = idx == 2 ? (UnityEngine.Random.value) * greyControl : (UnityEngine.Random.value);
		float total = rand1 + rand2 + rand3;
		rand1 /= total;
		rand2 /= total;
		rand3 /= total;
		return new Color(rand1 * color1.r + rand2 * color2.r + rand3 * color3.r, rand1 * color1.g + rand2 * color2.g + rand3 * color3.g, rand1 * color1.b + rand2 * color2.b + rand3 * color3.b, 1);
	}
	
	public static Color HSVToRGB(float H, float S, float V)
	{
		if (S == 0f)
		{
			return new Color(V, V, V);
		}
		else if(V == 0f)
		{
			return Color.black;
		}
		else
		{
			Color rgb = Color.black;
			// H times 6 picks the sector, and the switch adds 1. Case 0 repeats sector 5 for H in
			// [-1/6, 0), case 7 repeats sector 0 for H in [1, 7/6), and H outside these stays
			// black. For example, H = 0.25 with S = V = 1 gives (0.5, 1, 0).
			float scaledHue = H * 6f;
			int sector = Mathf.FloorToInt(scaledHue);
			float fraction = scaledHue - sector;
			float low = V * (1f - S);
			float falling = V * (1f - S * fraction);
			float rising = V * (1f - S * (1f - fraction));
			switch (sector + 1)
			{
			case 0:
				rgb.r = V;
				rgb.g = low;
				rgb.b = falling;
				break;
			case 1:
				rgb.r = V;
				rgb.g = rising;
				rgb.b = low;
				break;
			case 2:
				rgb.r = falling;
				rgb.g = V;
				rgb.b = low;
				break;
			case 3:
				rgb.r = low;
				rgb.g = V;
				rgb.b = rising;
				break;
			case 4:
				rgb.r = low;
				rgb.g = falling;
				rgb.b = V;
				break;
			case 5:
				rgb.r = rising;
				rgb.g = low;
				rgb.b = V;
				break;
			case 6:
				rgb.r = V;
				rgb.g = low;
				rgb.b = falling;
				break;
			case 7:
				rgb.r = V;
				rgb.g = rising;
				rgb.b = low;
				break;
			}
			rgb.r = Mathf.Clamp(rgb.r, 0f, 1f);
			rgb.g = Mathf.Clamp(rgb.g, 0f, 1f);
			rgb.b = Mathf.Clamp(rgb.b, 0f, 1f);
			return rgb;
		}
	}
}
