/*
 * Destroys this logo object when it leaves a trigger collider whose object is tagged MainCamera.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Environment;
    using UnityEngine;

    internal class MainMenuLogoComponent : MovimentableObject
    {
        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.gameObject.tag.Equals("MainCamera"))
            {
                Destroy(gameObject);
            }
        }
    }
}
