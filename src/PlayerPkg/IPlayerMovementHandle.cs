/*
 * Movement strategy for a Transform: OnStartMove takes the Transform, a 2D destination and a
 * propellant flag, OnDragMove supplies a new destination, and CancelMove stops the move.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg {
    public interface IPlayerMovementHandle {
        bool OnStartMove(Transform transformToMove, Vector2 destiny, bool usePropellant);

        void CancelMove();

        void OnDragMove(Vector2 newDestiny);

        /// <summary>
        /// Move and SecondUpdate each return a bool to their caller.
        /// </summary>
        bool Move();

        bool SecondUpdate();

        void OnDestroy();

        bool CanMove();
    }
}
