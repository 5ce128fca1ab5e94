/*
 * Holds references to a line image and two texts, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    public class HighestDistanceLine : MonoBehaviour {

        public Image LineImage;
        public Text LineText;
        public Text LineDistance;
    }
}
