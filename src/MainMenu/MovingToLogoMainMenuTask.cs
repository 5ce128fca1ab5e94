/*
 * First intro task: with input off and the menu buttons hidden, it moves the player's parent up at
 * 15 units per second. It finishes once the parent reaches 5 units below the logo.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.GUI.MainMenu;
    using Assets.Scripts.PlayerPkg;
    using UnityEngine;

    internal class MovingToLogoMainMenuTask : AbstractMainMenuTask
    {
        private float logoYCalculed;
        private GameObject player;
        private const float VELOCITY = 15f;

        void Start()
        {
            // The target height is 5 units below the logo, computed once at Start.
            logoYCalculed = GameObject.FindGameObjectWithTag("MainMenuLogo").transform.position.y - 5f;
            player = GameObject.FindGameObjectWithTag("MainPlayer");
            player.GetComponent<PlayerMovement>().SetAcceptInputs(false);
            MainMenuButtonsController.Instance.Panel.SetActive(false);
        }

        void Update()
        {
            // For example, a parent at y -20 with a target of 10 climbs 30 units, about 2 seconds
            // at 15 units per second.
            if (player.transform.parent.position.y < logoYCalculed)
            {
                player.transform.parent.Translate(0f, VELOCITY * Time.deltaTime, 0f);
            }
            else
            {
                FinalizeTask();
            }
        }
    }
}
