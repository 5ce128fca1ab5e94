/*
 * Describes a choice event with two options, each carrying signed changes to the player's stat
 * limits. Clone gives a separate copy of an option. RemoveInvalidEffects then zeroes any change
 * the player's current limits do not allow.
 */
using System;
using UnityEngine;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.Environment {
    public class Event : MonoBehaviour {

        public string title, description;

        public EventOption optionA, optionB;
        
        [Serializable]
        public class EventOption {
            public string description, resultDescription;
            /// <summary>
            /// Entries 0 to 3 change max health, shield, propellant and shots. Positive raises the
            /// limit and negative lowers it.
            /// </summary>
            public sbyte[] effects;

            /// <summary>
            /// effects is copied, so RemoveInvalidEffects on a clone leaves the original event's
            /// effects as they are.
            /// </summary>
            public EventOption Clone() {
                return new EventOption() {
                    description = this.description,
                    resultDescription = this.resultDescription,
                    effects = (sbyte[])this.effects.Clone()
                };
            }

            /// <summary>
            /// Expects at least four entries. A positive entry stays only if the matching add check
            /// passes, and a negative one only if the remove check passes. Zero is left alone. For
            /// example, {2, -1, 0, 0} with CanAddMaxHealth false becomes {0, -1, 0, 0}.
            /// </summary>
            public void RemoveInvalidEffects() {
                if ((effects[0] > 0 && !Player.Instance.Health.CanAddMaxHealth()) ||
                    (effects[0] < 0 && !Player.Instance.Health.CanRemoveMaxHealth())) {

                        effects[0] = 0;
                }

                if ((effects[1] > 0 && !Player.Instance.Shield.CanAddMaxShield()) ||
                    (effects[1] < 0 && !Player.Instance.Shield.CanRemoveMaxShield())) {
                    
                    effects[1] = 0;
                }
                
                if ((effects[2] > 0 && !Player.Instance.Propellant.CanAddMaxPropellant()) ||
                    (effects[2] < 0 && !Player.Instance.Propellant.CanRemoveMaxPropellant())) {
                    
                    effects[2] = 0;
                }

                if ((effects[3] > 0 && !Player.Instance.Shots.CanAddMaxShots()) ||
                    (effects[3] < 0 && !Player.Instance.Shots.CanRemoveMaxShots())) {
                    
                    effects[3] = 0;
                }
            }
        }
        
    }
}
