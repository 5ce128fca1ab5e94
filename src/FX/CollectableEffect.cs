/*
 * Holds the Text and Image a collectable feedback effect shows; the manager fills only one of
 * them.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.FX
{
    class CollectableEffect : MonoBehaviour {

        public Text text;
        public Image image;

    }
}
