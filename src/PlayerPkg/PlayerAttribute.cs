/*
 * An upgradeable level from 0 to 5. The setter clamps values above 5, and the price of the next
 * step is read by current level, e.g. level 0 costs 50 and level 4 costs 10000.
 */
using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{
	public class PlayerAttribute : IPlayerAttribute{
		private const byte LIMIT = 5;
		private SafeByte value;
		private SafeInt[] priceList = new SafeInt[]{50, 100, 500, 3000, 10000}; 

		public PlayerAttribute(byte initialValue){
			Value = new SafeByte(initialValue);
		}

		public SafeByte Value {
			get { 
				return value;
			} private set { 
				this.value = value;
				if (value.GetValue () > LIMIT) {
					this.value = new SafeByte (LIMIT);
				}
			}
		}

		public SafeByte GetValue(){
			return Value;
		}

		public SafeInt GetPriceToIncrement(){
			if (Value.GetValue () == LIMIT) {
				// At the cap, returns -1 and Increment returns false.
				return -1;
			}
			// priceList has exactly LIMIT entries, so levels 0..4 index it directly.
			return priceList [Value.GetValue ()];

		}
		public bool Increment(){
			if (!CanIncrement ()) {
				return false;
			}
			Value += 1;
			return true;
		}

		public bool CanIncrement(){
			return Value.GetValue () < LIMIT;
		}
	}
}
