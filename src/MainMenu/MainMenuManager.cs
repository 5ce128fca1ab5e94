/*
 * Persistent singleton that runs the main menu as a queue of task components. Each
 * ActualTaskFinished call destroys the current task and adds the next queued type as a component.
 * StartManager queues the whole intro once, while StartFromMenu queues only the player-select
 * task. It also disables menu input while a modal is shown, and SetMenuActive switches the player
 * ship, the buttons panel and the swipe hint together.
 */
namespace Assets.Scripts.MainMenu
{
    using Assets.Scripts.Core;
    using Assets.Scripts.FX;
    using Assets.Scripts.GUI;
    using Assets.Scripts.PlayerPkg;
    using Assets.Scripts.GUI.MainMenu;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class MainMenuManager : MonoBehaviour
    {
        public AudioClip menuMusic;
        public static MainMenuManager Instance;
        /// <summary>
        /// Component types run one after another. Each entry is consumed by ActualTaskFinished.
        /// </summary>
        private Queue<System.Type> tasks = new Queue<Type>();
        private AbstractMainMenuTask currentTask;
        /// <summary>
        /// Makes StartManager run its setup only on the first call.
        /// </summary>
        private bool callFirstTime;
        /// <summary>
        /// Menu-active flag saved when a modal opens, so OnAfterHideModal can restore it.
        /// </summary>
        private bool oldMenuActive;

        public bool IsMenuActive { get; private set; }
        public bool IsMenuVisible { get; private set; }

        void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);

            DontDestroyOnLoad(this);
        }

        public void StartManager()
        {
            if (!callFirstTime)
            {
                callFirstTime = true;

                // Tasks run in the order they are queued here.
                tasks.Enqueue(typeof(MovingToLogoMainMenuTask));
                tasks.Enqueue(typeof(WaitingUserExplodeMainMenuTask));
                tasks.Enqueue(typeof(ShowingMenuMainMenuTask));
                tasks.Enqueue(typeof(WaitingPlayerSelectMainMenuTask));

                // Starts the first task at once. currentTask is still null here, so nothing is
                // destroyed.
                ActualTaskFinished();

                MusicManager.Instance.PlayEspecificMusic(menuMusic);

                ModalPanel.Instance.OnBeforeShowEvent = OnBeforeShowModal;
                ModalPanel.Instance.OnAfterHideEvent = OnAfterHideModal;
            }
        }

        public void StartFromMenu()
        {
            tasks.Enqueue(typeof(WaitingPlayerSelectMainMenuTask));

            ActualTaskFinished();

            MusicManager.Instance.PlayEspecificMusic(menuMusic);

            ModalPanel.Instance.OnBeforeShowEvent = OnBeforeShowModal;
            ModalPanel.Instance.OnAfterHideEvent = OnAfterHideModal;
        }

        public void FinishManager()
        {
            ModalPanel.Instance.OnBeforeShowEvent = null;
            ModalPanel.Instance.OnAfterHideEvent = null;
        }

        private void OnBeforeShowModal()
        {
            // Input is turned off but visibility is kept, so the menu stays on screen behind the
            // modal.
            oldMenuActive = IsMenuActive;
            SetMenuActive(false, IsMenuVisible);
        }

        private void OnAfterHideModal()
        {
            SetMenuActive(oldMenuActive, IsMenuVisible);
        }

        public void ActualTaskFinished()
        {
            if (currentTask != null)
                Destroy(currentTask);

            // Each call consumes one queue entry, and Dequeue throws InvalidOperationException
            // when the queue is empty.
            var taskType = tasks.Dequeue();

            Debug.Log("Current Menu State: " + taskType);

            // A null entry exits the game instead of adding a task.
            if (taskType != null)
                currentTask = (AbstractMainMenuTask)gameObject.AddComponent(taskType);
            else
                GameManager.Instance.ExitGame();
        }

        public AbstractMainMenuTask GetCurrentTask()
        {
            return this.currentTask;
        }

        public void ShowHangar()
        {
            // The hangar request is only forwarded while the player-select task is running;
            // otherwise it is just logged.
            if (currentTask is WaitingPlayerSelectMainMenuTask)
            {
                ((WaitingPlayerSelectMainMenuTask)currentTask).OnClickHangar();
            }
            else
            {
                Debug.Log("Chamou MainMenuManager.ShowHangar(), mas a task atual não era WaitingPlayerSelectMainMenuTask");
            }
        }

        public void SetMenuActive(bool on)
        {
            // With one argument, visibility follows the active flag.
            SetMenuActive(on, on);
        }

        public void SetMenuActive(bool on, bool showMenu)
        {
            IsMenuActive = on;
            IsMenuVisible = showMenu;

            var playerMovementOnMenu = PlayerMainMenu.Instance.GetComponent<PlayerMovement>();

            playerMovementOnMenu.SetAcceptInputs(on);
            // Acceleration is always off in the menu, while moves follow the active flag.
            playerMovementOnMenu.processAcceleration = false;
            playerMovementOnMenu.processMoves = on;
            
            // The ship is moved back to its start only when it was inactive. For example,
            // SetMenuActive(false) followed by SetMenuActive(true) brings it back at its start
            // position.
            if (!playerMovementOnMenu.gameObject.activeSelf)
                playerMovementOnMenu.SetPositionToStart();

            playerMovementOnMenu.gameObject.SetActive(on);

            MainMenuButtonsController.Instance.Panel.SetActive(showMenu);

            // Expects an object tagged SlideTouchIndicator that has a HelpTouchIndicator.
            GameObject.FindGameObjectWithTag("SlideTouchIndicator").GetComponent<HelpTouchIndicator>().SetActive(on);

            // Gear sprites are reloaded on every call, so changes made in the hangar show on the
            // menu ship.
            PlayerMainMenu.Instance.GearSpriteLoader.LoadData(GameManager.Instance.MainPlayerData);
        }
    }
}
