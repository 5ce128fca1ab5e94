using UnityEngine;

namespace Assets.Scripts.PlayerPkg {
    /// <summary>
    /// Touch callbacks. TouchMoved gets both the start position and the current position.
    /// </summary>
    public interface IInputListener {
        /*
		 * The touch begun on the screen
		 */

        void TouchDown(Vector2 pos);

        /*
		 * The touch ended on the screen
		 */

        void TouchUp(Vector2 pos);

        /*
		 * The touch dragged on the screen
		 */

        void TouchMoved(Vector2 initialPos, Vector2 newPos);

        /*
		 * The touch cancelled going out of the screen
		 */

        void TouchCanceled();
    }
}
