/*
 * Plays a message's Show animation and, three seconds later, its Hide animation. SelfDestroy
 * unregisters the object from MessageCollector before destroying it; it is not called from within
 * this class.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.GUI
{
    [RequireComponent(typeof(Animator))]
    internal class UIMessage : MonoBehaviour
    {
        private const float SECONDS_VISIBLE = 3;

        private Animator animator;
        // Use this for initialization
        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void Show()
        {
            animator.SetTrigger("Show");
            // Each call starts its own coroutine, so calling Show twice fires Hide twice.
            StartCoroutine(HideInSeconds());
        }

        IEnumerator HideInSeconds()
        {
            yield return new WaitForSeconds(SECONDS_VISIBLE);

            animator.SetTrigger("Hide");
        }

        public void SelfDestroy()
        {
            MessageCollector.Instance.RemoveMessage(gameObject);
            Destroy(gameObject);
        }
    }
}
