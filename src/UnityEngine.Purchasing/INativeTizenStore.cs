namespace UnityEngine.Purchasing {
	using Il2CppDummyDll;
	
	[Token(Token = "0x2000003")]
	internal interface INativeTizenStore : INativeStore {
		/// <summary>
		/// The only member this interface adds to INativeStore; callers need this type to reach it.
		/// </summary>
		[Token(Token = "0x6000006")]
		void SetGroupId(string group);
	}
}
