/*
 * Runs an in-flight event choice. Show anchors the player at playerPos by teleport, narrows the
 * drag distance and fills the localized texts. FixedUpdate then counts down two seconds before
 * handing back sliding control and showing both option canvases. When the player reaches an
 * option, ReachedPoint stores a cleaned copy and plays the selection effect over that option's
 * sight. An animator state then calls SelectedOption, which hides this GUI, restores the saved
 * movement settings and opens the result panel; closing that panel reports the stored option
 * through the callback given to Show.
 */
using Assets.Scripts.Analytics;
using Assets.Scripts.Environment;
using Assets.Scripts.GUI.Event;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;

using Assets.Scripts.Utils;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
    public class EventGUI : GUIComponent
    {
        /// <summary>
        /// Delay before the options appear, also reused by Hide as the wait before innerGameObject
        /// is deactivated.
        /// </summary>
        private const float TIME_TO_SHOW_OPTIONS = 2f;
        /// <summary>
        /// Drag limit applied while the event is shown; the previous value is kept in
        /// maxDragDistanceBefore.
        /// </summary>
        private const float DRAG_DISTANCE_ON_MENU = 10f;

        public PlayerMovement playerMovement;

        public Text eventTitle;
        public Text eventDescription;
        public Text eventOptionA;
        public Text eventOptionB;

        public RectTransform optionASight;
        public RectTransform optionBSight;
        public RectTransform optionACanvas;
        public RectTransform optionBCanvas;
        public RectTransform optionSelectedAnimObject;
        public RectTransform playerPos;
        public Animator eventGuiBaseAnimator;
        public EventResultPanel resultPanel;
        public GameObject innerGameObject;

        // Static singleton instance
        public static EventGUI Instance;

        //var
        private bool isOptionsVisible = true;
        /// <summary>
        /// World position of playerPos captured at Show, the point the player is moved to.
        /// </summary>
        private Vector2 startPosition;
        private Environment.Event actualEvent;
        private float timeToShowOptions = 0;
        /// <summary>
        /// Cleaned option from ReachedPoint, passed to the result panel and then to
        /// onCompleteCallback.
        /// </summary>
        private Environment.Event.EventOption selectedOption;
        private float maxDragDistanceBefore;
        /// <summary>
        /// Movement type in effect before Show, restored by Hide.
        /// </summary>
        private PlayerMovementTypes originalMovementType;

        

        #region Callbacks
        private UnityEngine.Events.UnityAction<Environment.Event.EventOption> onCompleteCallback;
        #endregion

        // Use this for initialization
        void Awake()
        {
            // Only the first instance stays; later ones destroy their GameObject.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void Show(Environment.Event eventSettings, UnityEngine.Events.UnityAction<Environment.Event.EventOption> onCompleteCallback)
        {
            innerGameObject.SetActive(true);
            this.onCompleteCallback = onCompleteCallback;

            startPosition = playerPos.position;
            originalMovementType = playerMovement.GetMovementType();
            playerMovement.SetMovementType(PlayerMovementTypes.TELEPORT);
            // Passes the offset from the player's current position to the anchor; an anchor at
            // (0,3) and a player at (2,1) give (-2,2).
            playerMovement.MoveToPos(startPosition - (Vector2)Player.Instance.transform.position);

            maxDragDistanceBefore = playerMovement.MaxDragDistance;
            playerMovement.MaxDragDistance = DRAG_DISTANCE_ON_MENU;
            timeToShowOptions = TIME_TO_SHOW_OPTIONS;
            // Starts the countdown that FixedUpdate uses to reveal the options.
            isOptionsVisible = false;

            // All option visuals start hidden; FixedUpdate and ReachedPoint turn them on in
            // stages.
            optionACanvas.gameObject.SetActive(false);
            optionBCanvas.gameObject.SetActive(false);
            optionSelectedAnimObject.gameObject.SetActive(false);
            optionASight.gameObject.SetActive(false);
            optionBSight.gameObject.SetActive(false);

            actualEvent = eventSettings;
            eventTitle.text = LangProvider.GetText(eventSettings.title);
            eventDescription.text = LangProvider.GetText(eventSettings.description);
            eventOptionA.text = LangProvider.GetText(eventSettings.optionA.description);
            eventOptionB.text = LangProvider.GetText(eventSettings.optionB.description);
        }

        public void Hide()
        {
            eventGuiBaseAnimator.SetTrigger("Hide");
            // The hide animation gets the same two seconds before innerGameObject is switched off.
            StartCoroutine(WaitForEndAnimation(TIME_TO_SHOW_OPTIONS));
            optionACanvas.gameObject.SetActive(false);
            optionBCanvas.gameObject.SetActive(false);
            optionSelectedAnimObject.gameObject.SetActive(false);
            optionASight.gameObject.SetActive(false);
            optionBSight.gameObject.SetActive(false);

            // Restores the settings Show overrode, replacing the sliding mode that FixedUpdate
            // switched to.
            playerMovement.SetMovementType(originalMovementType);
            playerMovement.MaxDragDistance = maxDragDistanceBefore;
        }

        System.Collections.IEnumerator WaitForEndAnimation(float animLenght)
        {
            yield return new WaitForSeconds(animLenght);
            innerGameObject.SetActive(false);
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            if (!isOptionsVisible)
            {
                // With a 0.02 s fixed step, the 2 s countdown takes about 100 steps, and the
                // sights appear once it reaches 0.5 s, about 25 steps before the options.
                if (timeToShowOptions <= 0)
                {
                    // Runs once per Show; the flag blocks this branch until the next Show resets
                    // it.
                    playerMovement.SetMovementType(PlayerMovementTypes.SLIDING);
                    playerMovement.SetAcceptInputs(true);
                    optionACanvas.gameObject.SetActive(true);
                    optionBCanvas.gameObject.SetActive(true);
                    isOptionsVisible = true;
                }
                else
                {
                    if (timeToShowOptions <= 0.5f)
                    {
                        optionASight.gameObject.SetActive(true);
                        optionBSight.gameObject.SetActive(true);
                    }
                    timeToShowOptions -= Time.fixedDeltaTime;
                }
            }
        }

        public void ReachedPoint(Environment.Event.EventOption option)
        {
            // RemoveInvalidEffects is applied to the value returned by Clone, not to the passed
            // option itself.
            selectedOption = option.Clone();
            selectedOption.RemoveInvalidEffects();

            // Any option other than optionA is logged as 2 and marked over option B's sight.
            if (actualEvent.optionA == option)
            {
                AlroniaAnalytics.LogEventOptionSelected(1);
                optionSelectedAnimObject.transform.SetParent(optionASight.transform);
            }
            else
            {
                AlroniaAnalytics.LogEventOptionSelected(2);
                optionSelectedAnimObject.transform.SetParent(optionBSight.transform);
            }
            // Centres the effect on the chosen sight after reparenting.
            optionSelectedAnimObject.transform.localPosition = new Vector2();
            optionSelectedAnimObject.gameObject.SetActive(true);
        }

        public void OptionASelected()
        {
            ReachedPoint(actualEvent.optionA);
        }

        public void OptionBSelected()
        {
            ReachedPoint(actualEvent.optionB);
        }

        public void SelectedOption()
        {
            // Hide runs before the result panel opens, so the player's movement settings are
            // already restored.
            Hide();

            resultPanel.Show(selectedOption, OnResultPanelClosed);
        }

        public void OnResultPanelClosed()
        {
            // Reports the cleaned option to the caller of Show.
            onCompleteCallback.Invoke(selectedOption);
        }
    }
}
