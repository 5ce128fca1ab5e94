/*
 * Drives the main thruster through an animator instead of toggling its GameObject.
 * ActivePropellant sets a Force value, and Update lowers it by elapsed seconds and feeds it to the
 * animator until it reaches zero, when DesactivePropellant sets the animator to 0 and stops the
 * countdown. The object registers as a listener on the player's propellant stat in Start and
 * removes itself on destroy. When that stat reports its lists, smoke emission is turned on only
 * for the last remaining propellant of a player who has more than one.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.FX {
    public class MainPropellant : Propellant, IPlayerSessionPropellantListener {

        public Animator animator;
        public ParticleSystem smokeParticle;

        /// <summary>
        /// Gates the countdown so Update changes nothing between activations.
        /// </summary>
        private bool active = false;

        void Start() {
            if(Player.Instance != null) {
                Player.Instance.Propellant.AddListener(this);
            }

            if (smokeParticle != null)
            {
                smokeParticle.enableEmission = false;
            }
        }

        void OnDestroy() {
            if(Player.Instance != null) {
                Player.Instance.Propellant.RemoveListener(this);
            }
        }

        void Update() {
            if(active) {
                // Example: a force of 0.5 reaches zero after about half a second of frames.
                if(force <= 0) {
                    DesactivePropellant();
                } else {
                    force -= Time.deltaTime;
                    animator.SetFloat("Force", force);
                }
            }
        }

        public override void DesactivePropellant() {
            active = false;
            animator.SetFloat("Force", 0);
        }

        public override void ActivePropellant(float force) {
            this.force = force;
            animator.SetFloat("Force", force);
            active = true;
        }

        public void UpdatePropellant(List<PlayerSessionPropellant.Propellant> normalPropellants, List<PlayerSessionPropellant.Propellant> uniqueChargePropellants) {

            int maxProp = GameManager.Instance.MainPlayerData.Propellant.GetValue().GetValue();

            // Without a smoke particle there is nothing to show, as in Start.
            if (smokeParticle == null)
            {
                return;
            }

            // Example: a maximum of 3 with one normal and no unique-charge propellants left turns
            // smoke on; two left, or a maximum of 1, turns it off.
            if (maxProp > 1 && normalPropellants.Count + uniqueChargePropellants.Count == 1)
            {
                smokeParticle.enableEmission = true;
            }
            else
            {
                smokeParticle.enableEmission = false;
            }


        }

        public void UpdatePropellant(int id, PlayerSessionPropellant.Propellant propellant) {
        }

        public void AllPropellantsFull() {
        }

        public void NewPropellantToRegen() {
        }
    }

}
