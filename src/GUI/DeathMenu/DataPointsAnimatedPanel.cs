/*
 * Sets the Enter trigger on the assigned Animator whenever PlayAnimation is called.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.DeathMenu
{
    class DataPointsAnimatedPanel : MonoBehaviour
    {
        public Animator animator;

        public void PlayAnimation()
        {
            animator.SetTrigger("Enter");
        }
    }
}
