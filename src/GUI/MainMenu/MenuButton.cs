/*
 * Makes a world-space button that the player triggers by staying inside its trigger collider.
 * OnTriggerEnter2D starts a one-second countdown and OnTriggerExit2D cancels it. When the
 * countdown runs out, Update invokes FunctionName on controller through SendMessage. Update also
 * draws a line from the button to the player while the player is within NearRadius. Inside
 * PullRadius it pulls a player that isn't moving toward the button. isActive gates all of this,
 * and SetActive changes it together with the line.
 */
using Assets.Scripts.FX;
using Assets.Scripts.PlayerPkg;
using UnityEngine;

namespace Assets.Scripts.GUI.MainMenu
{
    [RequireComponent(typeof (CircleCollider2D), typeof(LineRenderer))]
    public class MenuButton : MonoBehaviour
    {
        public MonoBehaviour controller;

        public float NearRadius = 6f;
        public float PullRadius = 3.5f;

        public string FunctionName;

        private const float SECONDS_TO_TRIGGER = 1f;
        private const float PULL_FORCE = 10f;

        protected bool isActive = true;
        private LineRenderer lineRenderer;
        /// <summary>
        /// Seconds left before the action fires; 0 means no countdown is running.
        /// </summary>
        private float currentTime = 0f;
        public Color LineColor;

        public AudioClip OnEnterAudio;

        #region methods

        public virtual void Start()
        {
            this.lineRenderer = GetComponent<LineRenderer>();
            this.lineRenderer.enabled = false;
        }


        void Update()
        {

            if(this.isActive)
            {

                if (this.currentTime > 0)
                {
                    this.currentTime -= Time.deltaTime;
                    // Fires once per entry, because the time drops to zero or below and stays
                    // there until the next OnTriggerEnter2D. At 60 frames per second, that is
                    // about 60 frames after entering.
                    if (this.currentTime <= 0)
                    {
                        SoundManager.Instance.PlayAudio(this.OnEnterAudio);
                        this.controller.SendMessage(this.FunctionName);
                    }
                }

                var nearPlayer = Physics2D.OverlapCircle(this.transform.position, this.NearRadius);
                if (nearPlayer != null && nearPlayer.tag.Equals("MainPlayer"))
                {
                    if (!this.lineRenderer.enabled)
                        this.lineRenderer.enabled = true;
                    // Both ends sit at z = 1, so the line is drawn at a fixed depth whatever the
                    // objects' z is.
                    this.lineRenderer.SetPosition(0, new Vector3(this.transform.position.x, this.transform.position.y,1));
                    this.lineRenderer.SetPosition(1, new Vector3(nearPlayer.transform.position.x, nearPlayer.transform.position.y, 1));

                    var pullPlayer = Physics2D.OverlapCircle(this.transform.position, this.PullRadius);
                    if (pullPlayer != null && pullPlayer.tag.Equals("MainPlayer"))
                    {
                        var playerMovement = pullPlayer.GetComponent<PlayerMovement>();
                        // The pull applies only while MovePlayer is false. It sets a velocity of
                        // PULL_FORCE toward the button, replacing the current one, and then calls
                        // CancelMoves.
                        if (!playerMovement.MovePlayer)
                        {
                            this.lineRenderer.SetColors(Color.blue, Color.blue);
                            pullPlayer.GetComponent<Rigidbody2D>().velocity = (transform.position-pullPlayer.transform.position).normalized * PULL_FORCE;
                            playerMovement.CancelMoves();
                            
                        }
                    }
                    else
                    {
                        this.lineRenderer.SetColors(this.LineColor, this.LineColor);
                    }
                }
                else
                {
                    if (this.lineRenderer.enabled)
                    {
                        this.lineRenderer.enabled = false;
                    }
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.tag.Equals("MainPlayer") && this.isActive)
            {
                this.currentTime = SECONDS_TO_TRIGGER;
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.tag.Equals("MainPlayer") && this.isActive)
            {
                this.currentTime = 0;
            }
        }

        public virtual void SetActive(bool active)
        {
            this.isActive = active;
            this.GetComponent<LineRenderer>().enabled = active;
        }

        #endregion
    }
}
