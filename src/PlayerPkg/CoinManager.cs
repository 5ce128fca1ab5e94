/*
 * Holds a coin balance and tells registered listeners about each change as a signed amount:
 * Decrement goes through only when the balance covers it, and Increment always adds.
 */
using System.Collections.Generic;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg {
	public class CoinManager {
		List<CoinManagerListener> listeners = new List<CoinManagerListener>();
		public SafeUInt Coins{ private set; get;}

		public bool HaveEnoughtCoin(SafeUInt coins){
			return coins <= Coins;
		}

		public bool Decrement(SafeUInt coins){
			if (HaveEnoughtCoin (coins)) {
				Coins -= coins;
				NotifyNewTransaction (-(int)coins.GetValue ());
				return true;
			}
			return false;
		}

		public void Increment(SafeUInt coins){
			Coins += coins;
			NotifyNewTransaction ((int)coins.GetValue ());
		}

		/// <summary>
		/// Unlike Increment and Decrement, this and Reset change the balance without notifying
		/// listeners.
		/// </summary>
		public void SetValue(SafeUInt coins){
			Coins = coins;
		}

		void NotifyNewTransaction(int coins){
			foreach (CoinManagerListener listener in listeners) {
				listener.NewTransaction (coins);
			}
		}

		public void AddListener(CoinManagerListener listener){
			listeners.Add (listener);
		}

		public void RemoveListener(CoinManagerListener listener){
			listeners.Remove (listener);
		}

		public void Reset(){
			Coins = default(SafeUInt);
		}
	}
}
