/*
 * On equip, adds 10% of the stored DataPointManager coin balance to the current player's data
 * points, truncated, e.g. 95 gives 9.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class BackupGear : AbstractGear {

		const float PERCENT_TO_KEEP = 0.1f;

		public override void OnEquip()	{
			Player.Instance.DataPoints.AddDataPoints (new SafeUInt ((uint)(GameManager.Instance.MainPlayerData.DataPointManager.Coins.GetValue () * PERCENT_TO_KEEP)));
		}

		public override void OnUnequip(){
		}

		public override GearType GetGearType ()	{
			return GearType.STATS;
		}
	}
}
