using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Script que representa uma animação única, geralmente usado para instanciar na animação evento.
    /// </summary>
    public class SingleAnimationInstance : MonoBehaviour
    {
        /// <summary>
        /// Destrói esse objeto.
        /// </summary>
        public void DestroyYourself()
        {
            // Public so it can be called from an animation event. It removes the whole GameObject,
            // not only this component.
            Destroy(this.gameObject);
        }
    }
}
