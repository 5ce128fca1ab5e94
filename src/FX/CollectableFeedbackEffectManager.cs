/*
 * Spawns floating feedback for collected items at a world position, as a singleton. Each call
 * instantiates the effect prefab and shows either the given sprite, tinted and sized to its native
 * size, or the given coloured text, hiding the other element. The instance is then parented under
 * this manager and activated.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.FX
{
    public class CollectableFeedbackEffectManager : MonoBehaviour
    {

        public static CollectableFeedbackEffectManager Instance;

        public Transform EffectPrefab;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // Only the duplicate component is removed; its GameObject stays.
                Destroy(this);
            }
        }

        public void ShowEffectAt(CollectableEffectDetails details, Vector2 worldPosition)
        {
            Transform t = Instantiate(EffectPrefab);

            CollectableEffect effect = t.GetComponent<CollectableEffect>();

            // A sprite takes precedence; the text fields are used only when no sprite is given.
            if(details.sprite != null) {
                effect.image.sprite = details.sprite;
                effect.image.color = details.spriteColor;
                effect.image.SetNativeSize();
                effect.image.gameObject.SetActive(true);
                effect.text.gameObject.SetActive(false);
            } else {
                effect.text.text = details.text;
                effect.text.color = details.textColor;
                effect.text.gameObject.SetActive(true);
                effect.image.gameObject.SetActive(false);
            }


            // Parenting with worldPositionStays false and then setting the world position places
            // the effect exactly at worldPosition under this transform.
            t.SetParent(transform, false);
            t.position = worldPosition;

            t.gameObject.SetActive(true);
        }

    }
}
