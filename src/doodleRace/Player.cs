using System;

namespace doodleRace
{
	/// <summary>
	/// The player's wallet.
	/// </summary>
	public static class Player
	{
		/// <summary>Raised after every AdjMoney.</summary>
		public static event Action OnAdjMoney;

		/// <summary>
		/// The garage calls AdjMoney(-price, price &lt; 0) to pay a price (coins >= 0, beads &lt; 0). For
		/// coins amount is the change: a price of 1500 passes -1500. For beads, whose prices are
		/// negative, amount is the number of beads taken: a price of -50 passes 50 and takes 50 beads (a
		/// negative amount gives beads).
		/// </summary>
		public static void AdjMoney(int amount, bool isBeads)
		{
			SettingData data = SettingManager.data;

			if(isBeads)
			{
				data.beads -= amount;
			}
			else
			{
				data.coins += amount;
			}

			if(OnAdjMoney != null)
			{
				OnAdjMoney();
			}
		}

		/// <summary>
		/// Seasons (cups) the player has reached: the saved cup's number.
		/// </summary>
		public static int SeasonsAvailable()
		{
			return GameSaver.GameSave.progressCup + 1;
		}
	}
}
