/*
 * Thruster sprite shown for a limited time. ActivePropellant enables it with a force in seconds,
 * Update counts that down, and at zero DesactivePropellant hides the object, which also stops its
 * Update. PropellantControl reads angle to decide which thrusters fire.
 */
using UnityEngine;

namespace Assets.Scripts.FX
{
    public class Propellant : MonoBehaviour
    {

        public short angle;

        protected float force;

        void Update()
        {
            if (force <= 0) {
                DesactivePropellant();
            } else {
                force -= Time.deltaTime;
            }
        }

        public virtual void DesactivePropellant()
        {
            gameObject.SetActive(false);
        }

        public virtual void ActivePropellant(float force)
        {
            gameObject.SetActive(true);
            this.force = force;

        }

    }
}
