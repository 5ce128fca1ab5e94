/*
 * Destroys its own GameObject once the attached ParticleSystem has finished; with no
 * ParticleSystem attached, nothing happens.
 */
using UnityEngine;

namespace Assets.Scripts.FX
{
    public class ParticleSystemAutoDestroy : MonoBehaviour
    {

        private ParticleSystem ps;

        public void Start()
        {
            ps = GetComponent<ParticleSystem>();

        }

        public void Update()
        {
            if (ps && !ps.IsAlive())
            {
                Destroy(this.gameObject);
            }
        }
    }
}
