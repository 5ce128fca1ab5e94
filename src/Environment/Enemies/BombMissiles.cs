/*
 * Triggers a missile burst: when the main player first enters its trigger, a coroutine optionally
 * plays a timer sound and a pre-explosion animation, then waits ExplosionDelay seconds. It then
 * spawns NumberMissiles pooled missiles evenly spaced on a circle around the bomb and launches
 * each with a random velocity. activedBomb makes the sequence run only once per instance.
 */
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using System.Collections;
using UnityEngine;


namespace Assets.Scripts.Environment.Enemies
{
    class BombMissiles : MonoBehaviour
    {
        public float ExplosionForce;
        public int NumberMissiles;
        public float ExplosionDelay;
        public Transform Missile;

        public AudioClip BombTimerAudio;
        public AudioClip BombExplosionAudio;

        private bool activedBomb = false;


        void OnTriggerEnter2D(Collider2D other)
        {

            switch (other.tag)
            {
                case "MainPlayer":
                    {
                        if (!activedBomb)
                        {
                            activedBomb = true;
                            StartCoroutine(Explode());
                        }
                        break;
                    }
            }
        }

        IEnumerator Explode()
        {
           
                if (ExplosionDelay > 0)
                {
                    // The clip length divided by the delay is passed to PlayAudio as its speed;
                    // for example, a 2 s clip with a 1 s delay gives 2.
                    float speed = BombTimerAudio.length / ExplosionDelay;
                    SoundManager.Instance.PlayAudio(BombTimerAudio, speed);
                    GetComponent<Animator>().SetTrigger("preexplode");
                }
                yield return new WaitForSeconds(ExplosionDelay);
                // Angular step in radians between missiles: 8 missiles give 45 degrees, or about
                // 0.785 rad, so missile i sits at i times that angle.
                float degraus = 360f / NumberMissiles * Mathf.Deg2Rad;
                float _radius = 0.87266463f;
            
                GetComponent<Animator>().SetBool("explode", true);
                SoundManager.Instance.PlayAudio(BombExplosionAudio, this.transform.position);
            
                for (int i = 0; i < NumberMissiles; i++)
               {
                // Each missile comes from the object pool and is parented to the bomb's parent, so
                // it is placed in the same space as the bomb.
                Transform newMissile = ObjectPool.Instance.GetObject(Missile);
                newMissile.parent = this.transform.parent;
                float x = (_radius * Mathf.Cos(degraus * i)) + this.transform.position.x;
                float y = (_radius * Mathf.Sin(degraus * i)) + this.transform.position.y;
                newMissile.position = new Vector3(x, y);
                // Each velocity component is drawn independently in the range from -ExplosionForce
                // to ExplosionForce, so the launch direction does not follow the missile's spot on
                // the circle.
                newMissile.GetComponent<Missile>().Launch(new Vector3(Random.Range(-ExplosionForce, ExplosionForce), Random.Range(-ExplosionForce, ExplosionForce), 0));

            }
        }
    }
}
