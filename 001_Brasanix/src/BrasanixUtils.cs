using UnityEngine;
using System.Collections.Generic;

public static class BrasanixUtils
{
	/// <summary>
	/// Extension over any IEnumerable, so arrays, lists and query results call it directly.
	/// </summary>
	public static T GetRandomElement<T>(this IEnumerable<T> list)
	{
		var items = new List<T>(list);
		return items.Count == 0 ? default(T) : items[Random.Range(0, items.Count)];
	}
	
	public static List<T> GetRandomElements<T>(this IEnumerable<T> list, int elementsCount)
	{
		// Partial Fisher-Yates shuffle: the first elementsCount picks are distinct positions.
		var items = new List<T>(list);
		elementsCount = Mathf.Min(elementsCount, items.Count);
		for (int i = 0; i < elementsCount; i++)
		{
			int j = Random.Range(i, items.Count);
			(items[i], items[j]) = (items[j], items[i]);
		}
		return items.GetRange(0, elementsCount);
	}
	
	public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
	{
		return enumerable == null || !enumerable.GetEnumerator().MoveNext();
	}
	
	public static int AddOrEditKeyFrame(this AnimationCurve curve, Keyframe key)
	{
		var keys = curve.keys;
		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i].time == key.time)
				return curve.MoveKey(i, key);
		}
		return curve.AddKey(key);
	}
	
	/// <summary>
	/// Percent runs from 0 to 100.
	/// </summary>
	public static bool RandomPercentage(float percent)
	{
		return Random.Range(0f, 100f) < percent;
	}
	
	/// <summary>
	/// Double and float overloads let either type call ToRadians without a cast.
	/// </summary>
	public static double ToRadians(this double val)
	{
		return val * System.Math.PI / 180;
	}
	
	public static float ToRadians(this float val)
	{
		return val * Mathf.Deg2Rad;
	}
	
	public static void JustPlay(this AudioSource source, AudioClip clip, float volume)
	{
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	/// <summary>
	/// Gives the transform's object a mesh filter and a mesh renderer.
	/// </summary>
	public static void CreateMeshRendererObject(Transform transform, out MeshFilter filter, out MeshRenderer renderer)
	{
		filter = transform.gameObject.AddComponent<MeshFilter>();
		renderer = transform.gameObject.AddComponent<MeshRenderer>();
	}
}
