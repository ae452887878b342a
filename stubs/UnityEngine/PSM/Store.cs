// Stand-in for the console's in-app-purchase store, which answers unpaid: only a test's own call grants or pays.
using System;
using System.Collections.Generic;

namespace UnityEngine.PSM.Environment {
	public enum CommonDialogState { None, Finished }
	public enum CommonDialogResult { OK, Cancel, Error }
}

namespace UnityEngine.PSM.Services {
	using UnityEngine.PSM.Environment;

	public enum InAppPurchaseTicketType { Normal }

	public class InAppPurchaseProduct {
		public string Label { get; internal set; }
		public InAppPurchaseTicketType TicketType { get; internal set; }
		public bool IsTicketValid { get; internal set; }
	}

	public static class InAppPurchaseStore {
		static readonly HashSet<string> granted = new HashSet<string>();
		static bool payNext;

		public static void GrantTicket(string label) {
			granted.Add(label);
		}

		public static void PayNextPurchase() { payNext = true; }

		internal static void Reset() {
			granted.Clear();
			payNext = false;
		}

		internal static bool IsGranted(string label) { return granted.Contains(label); }

		internal static bool TakePayment() {
			if (!payNext) return false;
			payNext = false;
			return true;
		}
	}

	public class InAppPurchaseDialog {
		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }
		public List<InAppPurchaseProduct> ProductList { get; private set; }

		public InAppPurchaseDialog() {
			State = CommonDialogState.None;
			ProductList = new List<InAppPurchaseProduct>();
		}

		public void GetProductInfo(string[] labels) {
			if (labels == null) throw new ArgumentNullException("labels");
			List<InAppPurchaseProduct> list = new List<InAppPurchaseProduct>();
			foreach (string label in labels)
				list.Add(new InAppPurchaseProduct { Label = label, TicketType = InAppPurchaseTicketType.Normal, IsTicketValid = InAppPurchaseStore.IsGranted(label) });
			ProductList = list;
			IsProductInfoComplete = true;
			Finish(CommonDialogResult.OK);
		}

		public void GetTicketInfo() {
			foreach (InAppPurchaseProduct p in ProductList) p.IsTicketValid = InAppPurchaseStore.IsGranted(p.Label);
			IsTicketInfoComplete = true;
			Finish(CommonDialogResult.OK);
		}

		public void Purchase(string label) {
			List<InAppPurchaseProduct> listed = ProductList.FindAll(p => p.Label == label);
			if (listed.Count == 0) { Finish(CommonDialogResult.Error); return; }
			if (!InAppPurchaseStore.TakePayment()) { Finish(CommonDialogResult.Cancel); return; }
			InAppPurchaseStore.GrantTicket(label);
			foreach (InAppPurchaseProduct p in listed) p.IsTicketValid = true;
			Finish(CommonDialogResult.OK);
		}

		/// <summary>
		/// Each request finishes before it returns, so State goes from None straight to Finished.
		/// The console's dialogs run asynchronously and are polled through State until they finish.
		/// </summary>
		void Finish(CommonDialogResult result) {
			State = CommonDialogState.Finished;
			Result = result;
		}
	}
}
