/*
 * Moves a transform by teleport. OnDragMove shows a destination marker, and OnStartMove spends
 * propellant when asked and starts a hide animation. Move counts down SECONDS_TO_TELEPORT and then
 * jumps the transform, while SecondUpdate plays the shrink-and-fade or grow-and-show animation.
 * isMoving blocks a new teleport until the jump, and state changes go to one optional listener.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Security;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.PlayerPkg
{
    class TeleportMovementHandle : IPlayerMovementHandle
    {
        private Transform teleportDestinyDemo;
        private Transform transformToMove;
        private Vector2 destinyConverted;

        private const float SECONDS_TO_TELEPORT = 0.3f;
        private float secondsLeft = SECONDS_TO_TELEPORT;

        private TeleportAnimState actualState;
        private ITeleportMovementAnimListener animListener;

        /// <summary>
        /// In NONE, SecondUpdate leaves the transform untouched and returns false.
        /// </summary>
        public enum TeleportAnimState
        {
            HIDDING,
            SHOWING,
            NONE
        }

        private const float HIDE_SHOW_VELOCITY = 15f;

        public TeleportMovementHandle(Transform teleportDestinyDemo)
        {
            this.teleportDestinyDemo = teleportDestinyDemo;
        }

        private bool isMoving;

        public bool OnStartMove(Transform transformToMove, Vector2 destiny, bool usePropellant)
        {
            // The marker is hidden on every call, even when the teleport is refused.
            teleportDestinyDemo.gameObject.SetActive(false);

            PlayerSessionPropellant.Propellant propellant = Player.Instance.Propellant.GetPropellant();

            if(!isMoving)
            {
                // The teleport goes ahead if a propellant unit is available or none is required;
                // otherwise the method returns false.
                if (propellant != null || !usePropellant)
                {
                    if (usePropellant)
                    {
                        Player.Instance.Propellant.UsePropellant(propellant, 100f);
                    }

                    SetAnimState(TeleportAnimState.HIDDING);
                    secondsLeft = SECONDS_TO_TELEPORT;
                    this.transformToMove = transformToMove;

                    // destiny is an offset from the current position: at (2, 3) with destiny (1,
                    // -1), the jump goes to (3, 2).
                    destinyConverted = (Vector2)transformToMove.position + destiny;

                    isMoving = true;

                    return true;
                }
            }

            return false;
        }

        public void CancelMove()
        {
            SetAnimState(TeleportAnimState.SHOWING);
            teleportDestinyDemo.gameObject.SetActive(false);
            isMoving = false;
        }

        public void OnDragMove(Vector2 newDestiny)
        {
            if (!teleportDestinyDemo.gameObject.activeSelf)
            {
                teleportDestinyDemo.gameObject.SetActive(true);
            }

            teleportDestinyDemo.localPosition = newDestiny;
        }

        public bool Move()
        {
            // Returns true only on the call that performs the jump; CancelMove then starts the
            // showing animation and clears isMoving. With a factor of 1 and 0.02 s frames, about
            // 15 decrements empty the 0.3 s countdown.
            if(secondsLeft <= 0)
            {
                transformToMove.position = destinyConverted;
                CancelMove();
                return true;
            }

            else
            {
                // Scaled by Alronia.timeScaleNotAffected so the countdown does not follow
                // Time.timeScale.
                secondsLeft -= Time.deltaTime * Alronia.timeScaleNotAffected;
            }

            return false;
        }

        public bool SecondUpdate()
        {
            switch(actualState)
            {
                case TeleportAnimState.HIDDING:
                    // Lerp closes a fixed share of the gap each frame, about 25% at 60 fps, so
                    // hiding only approaches zero and has no finish check.
                    transformToMove.localScale = Vector2.Lerp(transformToMove.localScale, Vector2.zero, Time.deltaTime * HIDE_SHOW_VELOCITY * Alronia.timeScaleNotAffected);
                    // Alpha fades with the same factor as the scale, so both end together.
                    transformToMove.GetComponent<SpriteRenderer>().color = Color.Lerp(transformToMove.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 0), Time.deltaTime * HIDE_SHOW_VELOCITY * Alronia.timeScaleNotAffected);
                    break;

                case TeleportAnimState.SHOWING:
                    transformToMove.localScale = Vector2.Lerp(transformToMove.localScale, Vector2.one, Time.deltaTime * HIDE_SHOW_VELOCITY * Alronia.timeScaleNotAffected);
                    transformToMove.GetComponent<SpriteRenderer>().color = Color.Lerp(transformToMove.GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 1), Time.deltaTime * HIDE_SHOW_VELOCITY * Alronia.timeScaleNotAffected);

                    // Assigning a Vector2 to localScale sets z to 0, hence (1,1,0). Unity's
                    // Vector3 == tolerates tiny differences, so the lerp ends here after roughly
                    // 40 frames at 60 fps.
                    if(transformToMove.localScale == new Vector3(1,1,0))
                    {
                        SetAnimState(TeleportAnimState.NONE);
                        return true;
                    }
                    break;
            }

            return false;
        }

        public void OnDestroy()
        {
            // Restores full scale and opaque color so a teleport cut off mid-animation does not
            // leave the sprite hidden.
            if (transformToMove != null)
            {
                transformToMove.localScale = Vector2.one;
                transformToMove.GetComponent<SpriteRenderer>().color = Color.white;
            }
        }

        public bool CanMove()
        {
            // Returns false from a successful OnStartMove until the jump or CancelMove clears
            // isMoving.
            return !isMoving;
        }

        public void SetAnimListener(ITeleportMovementAnimListener listener)
        {
            this.animListener = listener;
        }

        private void SetAnimState(TeleportAnimState state)
        {
            this.actualState = state;

            if(animListener != null)
            {
                animListener.OnAnimStateChange(state);
            }
        }

        /// <summary>
        /// Receives every state set through SetAnimState, including the NONE reached after showing.
        /// </summary>
        public interface ITeleportMovementAnimListener
        {
            void OnAnimStateChange(TeleportAnimState newState);
        }

    }
}
