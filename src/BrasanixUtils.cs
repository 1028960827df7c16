using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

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

	/// <summary>
	/// The small helpers Gameplay chains: With passes a value on, adds an offset or filters a sequence.
	/// </summary>
	public static R With<T, R>(this T value, System.Func<T, R> f) => f(value);

	public static int With(this int value, int offset) => value + offset;

	public static IEnumerable<T> With<T>(this IEnumerable<T> items, System.Func<T, bool> keep) => items.Where(keep);

	public static T Next<T>(this IEnumerable<T> items) => items.FirstOrDefault();

	/// <summary>
	/// Taken on the boxed value, so that (8).Max can be passed on as a function.
	/// </summary>
	public static int Max(this System.IComparable<int> a, int b) => Mathf.Max((int)a, b);

	public static int Round(this int value, float scale) => Mathf.RoundToInt(value * scale);

	public static int ConvertToInt(this bool value) => value ? 1 : 0;

	public static void Activate(this GameObject go) => go.SetActive(true);

	public static void Deactivate(this GameObject go) => go.SetActive(false);

	public static void Hide(this Transform t) => t.gameObject.SetActive(false);

	public static Text Set(this Text text, string value)
	{
		text.text = value;
		return text;
	}

	public static GameObject Find(this GameObject go, string name) => go.transform.Find(name).gameObject;

	/// <summary>
	/// The component of that type on the object, added when it has none.
	/// </summary>
	public static T AddAsk<T>(this GameObject go) where T : Component
	{
		var c = go.GetComponent<T>();
		return c ? c : go.AddComponent<T>();
	}

	/// <summary>
	/// A copy of the object under parent (none: at the root), as T: the object itself or its component.
	/// </summary>
	public static T Clone<T>(this GameObject original, GameObject parent, bool worldPositionStays) where T : Object
	{
		var copy = Object.Instantiate(original);
		copy.transform.SetParent(parent ? parent.transform : null, worldPositionStays);
		return copy as T ?? copy.GetComponent<T>();
	}

	/// <summary>
	/// One sequence on the group: from alpha down to 0 after delay, a pause, then from 0 up to alpha after delay.
	/// </summary>
	public static Sequence FadeOut(this CanvasGroup group, float from, float duration, float delay) =>
		DOTween.Sequence().SetTarget(group).Delay(delay).Append(group.DOFade(0, duration).From(from));

	public static Sequence Delay(this Sequence sequence, float seconds) => sequence.AppendInterval(seconds);

	public static Sequence FadeIn(this Sequence sequence, float to, float duration, float delay) =>
		sequence.Delay(delay).Append(((CanvasGroup)sequence.target).DOFade(to, duration).From(0));
}
