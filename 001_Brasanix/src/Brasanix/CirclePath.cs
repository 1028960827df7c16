using UnityEngine;

namespace Brasanix
{
	public class CirclePath : Path
	{
		protected override void DoFrameInternal()
		{
			float num = base.iFrames / Game.Instance.CirclePoints;
			// With iFrames at half of CirclePoints, num is 0.5 and Max is (0.5 + LengthAt(0.5))
			// times MaximumLength.
			base.line.Max = (num + Link.LengthAt(Mathf.Min(num, 1f))) * Game.Instance.MaximumLength;
		}
	}
}
