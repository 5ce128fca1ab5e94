/*
 * Removes its own GameObject from the scene when ShowAnimEnded is called.
 */
using UnityEngine;

namespace Assets.Scripts.GUI.Event
{
    public class EventFeedbackSlider : MonoBehaviour
    {

        public void ShowAnimEnded()
        {
            Object.Destroy(gameObject);
        }
    }
}
