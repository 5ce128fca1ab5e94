/*
 * A meteor that breaks into pooled pieces when a large force or hard impact reaches it, fanning
 * them out around that force's direction. Both routes lead to ImpactExplode. A flag limits it to
 * one break per activation, and OnEnable clears that flag.
 */
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.Utils;
using UnityEngine;
namespace Assets.Scripts.Environment.Enemies
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class MeteorBig : Meteor
    {

        private const int FORCE_TO_EXPLODE = 1000;
        private const int IMPACT_FORCE_TO_EXPLODE = 10;

        public int pieces;
        public GameObject particlePrefab;

        private bool explodedAlready = false;

        public override void AddForce(Vector2 force, bool cancelMoves)
        {
            base.AddForce(force, cancelMoves);

            if (force.magnitude > FORCE_TO_EXPLODE)
            {
                ImpactExplode(force);
            }
        }

        protected override void InternalOnCollisionEnter2D(Collision2D collision)
        {
            base.InternalOnCollisionEnter2D(collision);

            if (collision.relativeVelocity.magnitude > IMPACT_FORCE_TO_EXPLODE
                || collision.gameObject.tag.Equals("Bullet"))
            {
                ImpactExplode(collision.relativeVelocity);
            }
        }

        void ImpactExplode()
        {
            ImpactExplode(Vector2.zero);
        }


        void ImpactExplode(Vector2 forceToApply)
        {
            if (!explodedAlready)
            {
                explodedAlready = true;
                for (int i = 0; i < pieces; i++)
                {
                    Transform piece = SpawnNewParticle();

                    // A zero force leaves the pieces at the spawn point with no push.
                    if (forceToApply != Vector2.zero)
                    {
                        // The force's heading is measured from up and mapped into 0–360. It is the
                        // centre of the spread.
                        float angle = AngleUtils.AngleTo360(AngleUtils.GetAngle(forceToApply, Vector2.up));
                        int mid = pieces >> 1;
                        // Pieces fan out one degree apart around that heading. With 5 pieces mid
                        // is 2 and the offsets are -2, -1, 0, 1, 2. With 4 pieces they are -2, -1,
                        // 0, 1.
                        angle += i < mid ? -(mid - i) : i > mid ? i - mid : 0;

                        Vector2 debrisForce = (Quaternion.AngleAxis(angle, Vector3.forward) * Vector2.up) * forceToApply.magnitude;
                        // The force is scaled by piece mass over meteor mass. For example, a piece
                        // of mass 1 from a meteor of mass 4 gets a quarter of it.
                        Vector2 reducedDebrisForce = debrisForce * (piece.GetComponent<Rigidbody2D>().mass / this.GetComponent<Rigidbody2D>().mass);
                        piece.GetComponent<Rigidbody2D>().AddForce(reducedDebrisForce);
                    }
                }

                GetComponent<IPoolableObject>().Dispose();
            }
        }

        private Transform SpawnNewParticle()
        {
            Transform fragment = ObjectPool.Instance.GetObject(particlePrefab).transform;
            // Casting to Vector2 puts the piece at z 0.
            fragment.position = (Vector2) this.transform.position;
            fragment.parent = this.transform.parent;
            return fragment;
        }

        void OnEnable()
        {
            // Clears the guard so a pooled meteor can break again.
            explodedAlready = false;
        }
    }
}
