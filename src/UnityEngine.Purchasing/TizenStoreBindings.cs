namespace UnityEngine.Purchasing {
	using System;
	using Il2CppDummyDll;
	
	/// <summary>
	/// Serves both as INativeStore and INativeTizenStore, whose only extra call is SetGroupId.
	/// Every method body is empty, so no call reaches a native store or invokes the registered
	/// callback.
	/// </summary>
	[Token(Token = "0x2000004")]
	internal class TizenStoreBindings : INativeTizenStore, INativeStore {
		[Token(Token = "0x6000007")]
		[Address(RVA = "0xE8EE10", Offset = "0xE8EE10", VA = "0xE8EE10", Slot = "5")]
		public void SetGroupId(string group) { }
		
		[Token(Token = "0x6000008")]
		[Address(RVA = "0xE8EE78", Offset = "0xE8EE78", VA = "0xE8EE78", Slot = "4")]
		public void SetUnityPurchasingCallback(UnityNativePurchasingCallback AsyncCallback) { }
		
		[Token(Token = "0x6000009")]
		[Address(RVA = "0xE8EEE0", Offset = "0xE8EEE0", VA = "0xE8EEE0", Slot = "6")]
		public void RetrieveProducts(string json) { }
		
		[Token(Token = "0x600000A")]
		[Address(RVA = "0xE8EF48", Offset = "0xE8EF48", VA = "0xE8EF48", Slot = "7")]
		public void Purchase(string productJSON, string developerPayload) { }
		
		[Token(Token = "0x600000B")]
		[Address(RVA = "0xE8EFB0", Offset = "0xE8EFB0", VA = "0xE8EFB0", Slot = "8")]
		public void FinishTransaction(string productJSON, string transactionId) { }
	}
}
