/*
 * Implements the native store contract with empty bodies, so each call returns immediately and has
 * no effect.
 */
namespace UnityEngine.Purchasing {
	using System;
	
	internal class TizenStoreBindings : INativeTizenStore, INativeStore {
		public void SetGroupId(string group) { }
		
		/// <summary>
		/// The callback is discarded.
		/// </summary>
		public void SetUnityPurchasingCallback(UnityNativePurchasingCallback AsyncCallback) { }
		
		public void RetrieveProducts(string json) { }
		
		public void Purchase(string productJSON, string developerPayload) { }
		
		public void FinishTransaction(string productJSON, string transactionId) { }
	}
}
