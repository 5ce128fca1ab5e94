/*
 * Empty abstract MonoBehaviour base that GUI classes such as EventGUI derive from.
 */
using UnityEngine;

namespace Assets.Scripts.GUI
{
    public abstract class GUIComponent : MonoBehaviour
    {

    }
}
