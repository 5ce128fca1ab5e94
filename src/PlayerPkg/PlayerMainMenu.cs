using Assets.Scripts.MainMenu;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{
    /// <summary>
    /// Main-menu counterpart to Player. Like Player, it is not kept across scene loads.
    /// </summary>
    class PlayerMainMenu : MonoBehaviour
    {
        public Transform GravityPulsePrefab;

        public PlayerGearSpriteLoader GearSpriteLoader;

        public static PlayerMainMenu Instance { get; private set; }

        void Awake()
        {
            //Check if instance already exists
            if (Instance == null)

                //if not, set instance to this
                Instance = this;

            //If instance already exists:
            else

                //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a PlayerMainMenu.
                Destroy(gameObject);
        }
    }
}
