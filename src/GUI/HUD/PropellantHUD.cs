/*
 * Draws the player's propellant slots as images and listens to the Propellant stat from Start to
 * OnDestroy. A full refresh fills the slots in order: charge-based sprites for normal propellants,
 * a fixed sprite for unique-charge ones and the inactive sprite for the rest. A single-slot update
 * redraws one image, and the charging indicator is toggled from the regen notifications.
 */
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI.HUD
{
	public class PropellantHUD : MonoBehaviour, IPlayerSessionPropellantListener
	{
		public Sprite propellant_desactive;
		public Sprite unique_charge_propellant_sprite;
		public Sprite[] propellantSpriteSheet;
		public Image[] propellantImages;
		public GameObject propellantChargingGO;

		// Use this for initialization
		void Start()
		{
			Player.Instance.Propellant.AddListener(this);
		}

		// Destructor
		void OnDestroy()
		{
			Player.Instance.Propellant.RemoveListener(this);
		}

		/// <summary>
		/// Normal and unique-charge counts together must not exceed propellantImages.Length; 2
		/// normal, 1 unique and 5 images give charge sprites at 0-1, the unique sprite at 2 and the
		/// inactive sprite at 3-4.
		/// </summary>
		public void UpdatePropellant(List<PlayerSessionPropellant.Propellant> normalPropellants, List<PlayerSessionPropellant.Propellant> uniqueChargePropellants)
		{
			int id = 0;
			for (; id < normalPropellants.Count; id++)
			{
				propellantImages[id].sprite = GetSpriteByCharge(normalPropellants[id]);
			}

			for (int i = 0; i < uniqueChargePropellants.Count; i++)
			{
				propellantImages[id++].sprite = unique_charge_propellant_sprite;
			}
			
			for (; id < propellantImages.Length; id++)
			{
				propellantImages[id].sprite = propellant_desactive;
			}
		}

		public void UpdatePropellant(int id, PlayerSessionPropellant.Propellant propellant)
		{
			propellantImages[id].sprite = GetSpriteByCharge(propellant);
		}

		public void AllPropellantsFull()
		{
			SetChargingAnimActive(true);
		}

		public void NewPropellantToRegen()
		{
			// The charging indicator shows only when the shield does not need to wait for
			// propellants to regenerate.
			SetChargingAnimActive(!Player.Instance.Shield.NeedWaitPropellantsToRegen());
		}

		private Sprite GetSpriteByCharge(PlayerSessionPropellant.Propellant propellant)
		{
			// Maps a 0 to 100 charge onto the sheet: with 5 sprites, a charge of 60 gives 60*4/100
			// = 2.4, truncated to index 2, and a charge of 100 gives the last index, 4.
			byte spriteId = (byte)Mathf.Abs(propellant.Charge * (propellantSpriteSheet.Length - 1) / 100f);
			return propellantSpriteSheet[spriteId];
		}

		private void SetChargingAnimActive(bool active)
		{
			propellantChargingGO.SetActive(active);
		}
	}
}
