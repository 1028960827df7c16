using UnityEngine;

namespace Brasanix
{
	public class CirclePath : Path
	{
		/// <summary>
		/// A closed circle of Radius through CirclePoints points.
		/// </summary>
		protected override void InitInternal()
		{
			Points = new Vector2[Game.I.CirclePoints + 1];
			for (int i = 0; i < Points.Length; i++)
			{
				float a = 2f * Mathf.PI * i / Game.I.CirclePoints;
				Points[i] = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * Radius;
			}
		}

		protected override void DoFrameInternal()
		{
			float progress = iFrames / Game.I.CirclePoints;
			// With iFrames at half of CirclePoints, progress is 0.5 and Max is (0.5 + LengthAt(0.5))
			// times MaximumLength.
			Line.Max = (progress + Line.LengthAt(Mathf.Min(progress, 1f))) * Game.I.MaximumLength;
		}
	}
}
