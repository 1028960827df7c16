/*
 * Chooses between the two scene opening modes, Single or Additive.
 */
using System;

namespace Brasanix
{
	public enum SceneOpenType
	{
		Single,
		Additive
	}
}
