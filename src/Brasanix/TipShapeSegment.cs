using System;
using UnityEngine;

namespace Brasanix
{
	[Serializable]
	public class TipShapeSegment
	{
		public Vector2[] points;

		public Vector2[] normals;

		public float[] uvs;

		/// <summary>
		/// The segment after this one round the tip, set by the brush that uses the tip.
		/// </summary>
		[NonSerialized]
		public TipShapeSegment Next;

		/// <summary>
		/// A gap in the tip's outline: it has no points, so it lays nothing.
		/// </summary>
		public bool Opening => points.Length == 0;

		/// <summary>
		/// A segment running on past its first point ends where Next begins, so that point is laid for it too.
		/// </summary>
		public bool Smoothing => points.Length > 1;

		/// <summary>
		/// The segment's first point, its normal and its distance from the tip's centre; the outline lies in x and y.
		/// </summary>
		public Vector3 VertexVector => points[0];
		public float VertexRadius => points[0].magnitude;
		public float VertexZOffset => points[0].y;
		public Vector3 NormalVector => normals[0];
		public float NormalX => normals[0].x;
		public float NormalY => normals[0].y;
		public float NormalZ => 0f;
	}
}
