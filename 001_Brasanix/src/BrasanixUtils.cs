using UnityEngine;
using System.Collections.Generic;

public static class BrasanixUtils
{
	/// <summary>
	/// Extension over any IEnumerable, so arrays, lists and query results call it directly.
	/// </summary>
	public static T GetRandomElement<T>(this IEnumerable<T> list)
	{
		return default(T);
	}
	
	public static List<T> GetRandomElements<T>(this IEnumerable<T> list, int elementsCount)
	{
		return default(List<T>);
	}
	
	public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
	{
		return default(bool);
	}
	
	public static int AddOrEditKeyFrame(this AnimationCurve curve, Keyframe key)
	{
		return default(int);
	}
	
	public static bool RandomPercentage(float percent)
	{
		return default(bool);
	}
	
	/// <summary>
	/// Double and float overloads let either type call ToRadians without a cast.
	/// </summary>
	public static double ToRadians(this double val)
	{
		return default(double);
	}
	
	public static float ToRadians(this float val)
	{
		return default(float);
	}
}
