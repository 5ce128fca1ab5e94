/*
 * StopAnimation halts both sprite cycles and fires the animator's End trigger; SelfDestroy removes
 * the whole object.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears{
	internal class MagneticFieldAnimator : MonoBehaviour {
		public Animator animator;
		public MagneticFieldAnim AnimOver;
		public MagneticFieldAnim AnimUnder;

		public void StopAnimation(){
			AnimOver.SetAnimate (false);
			AnimUnder.SetAnimate (false);
			animator.SetTrigger ("End");
		}

		public void SelfDestroy(){
			Destroy (this.gameObject);
		}
	}
}
