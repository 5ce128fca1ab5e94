/*
 * On entering its animator state, finds the object tagged EventGUI and calls SelectedOption, which
 * hands the chosen option to the result panel.
 */
using Assets.Scripts.GUI.Event;
using UnityEngine;

namespace Assets.Scripts.GUI.Event
{
    public class EventSelectOptEffectEndState : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            GameObject.FindGameObjectWithTag("EventGUI").GetComponent<EventGUI>().SelectedOption();
        }
    }
}
