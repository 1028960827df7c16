/*
 * Adds a group-setting call to the native store contract.
 */
namespace UnityEngine.Purchasing {
	internal interface INativeTizenStore : INativeStore {
		void SetGroupId(string group);
	}
}
