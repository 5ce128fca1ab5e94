/*
 * Listener for propellant changes that receives either the full normal and unique-charge lists or
 * a single propellant by id.
 */
using System.Collections.Generic;
using Assets.Scripts.PlayerPkg.Stats;

namespace Assets.Scripts.PlayerPkg.Stats {
    public interface IPlayerSessionPropellantListener {
        void UpdatePropellant(List<PlayerSessionPropellant.Propellant> normalPropellants, List<PlayerSessionPropellant.Propellant> uniqueChargePropellants);

        void UpdatePropellant(int id, PlayerSessionPropellant.Propellant propellant);

        /// <summary>
        /// These two notices carry no data: one reports that all propellants are full and the other
        /// that a propellant has begun regenerating.
        /// </summary>
        void AllPropellantsFull();

        void NewPropellantToRegen();
    }
}
