// Stand-in for the game's billing wrapper (doodleRace.StoreKitDecorator over an in-app purchase SDK):
// initialize() readies the store, prices are plain text, and every purchase answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace doodleRace
{
	public class StoreKitDecorator
	{
		private static StoreKitDecorator _instance = null;
		private StoreKitDecorator() { }
		public static StoreKitDecorator instance { get { if (_instance == null) _instance = new StoreKitDecorator(); return _instance; } }

		/// <summary>
		/// Price text by product identifier; the host may fill it.
		/// </summary>
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();

		/// <summary>
		/// Raised when a purchase ends: (paid, product identifier, amount).
		/// </summary>
		public event Action<bool, string, int> onPurchaseEvent;

		public bool isInitialized { get; private set; }
		public bool isPurchaseInProgress { get; private set; }

		/// <summary>
		/// Test only: when set, the next purchase of an initialized store answers paid, and the
		/// flag clears. Nothing else makes a purchase paid.
		/// </summary>
		internal bool answerPaid;

		public void initialize()
		{
			isInitialized = true;
			Debug.Log("StoreKitDecorator: initialize: store ready");
		}

		public string getProductLocalizedPrice(string identifier)
		{
			string price;
			if (identifier != null && prices.TryGetValue(identifier, out price))
			{
				return price;
			}
			return string.Empty;
		}

		/// <summary>
		/// Answers at once through onPurchaseEvent. A purchase asked while another runs, or before
		/// initialize(), answers unpaid without starting.
		/// </summary>
		public void purchase(string identifier, int amount = 0)
		{
			if (isPurchaseInProgress || !isInitialized)
			{
				Debug.Log("StoreKitDecorator: purchase " + identifier + ": " + (isInitialized ? "another purchase is running" : "store not initialized"));
				answer(false, identifier, amount);
				return;
			}

			bool paid = answerPaid;
			answerPaid = false;
			isPurchaseInProgress = true;
			try
			{
				Debug.Log("StoreKitDecorator: purchase " + identifier + " x" + amount + ": " + (paid ? "paid" : "not paid"));
				answer(paid, identifier, amount);
			}
			finally
			{
				isPurchaseInProgress = false;
			}
		}

		private void answer(bool paid, string identifier, int amount)
		{
			Action<bool, string, int> handler = onPurchaseEvent;
			if (handler != null)
			{
				handler(paid, identifier, amount);
			}
		}
	}
}
