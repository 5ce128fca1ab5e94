/*
 * Value type that bundles a text and a sprite, each paired with its own colour.
 */
using UnityEngine;

namespace Assets.Scripts.FX {
    public struct CollectableEffectDetails {
        public string text;
        public Color textColor;
        public Sprite sprite;
        public Color spriteColor;
    }
}
