/*
 * A single persistent input hub that turns touches, or mouse buttons when there are no touches,
 * into per-finger TouchDown, TouchMoved, TouchUp and TouchCanceled calls on registered listeners.
 * It hands the Escape key to the most recently added back-key listener. Slot 0 is the first finger
 * or the left button; slot 1 is the second finger or the right button, and a new press in slot 1
 * cancels slot 0. Per-finger lists are rebuilt empty on every scene load, so those listeners must
 * register again, while back-key listeners persist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg
{
    public class InputController : MonoBehaviour
    {
        public static InputController Instance;

        /// <summary>
        /// Both arrays are indexed by finger slot. touchInitialPos holds where each gesture started
        /// and is passed to every TouchMoved. lastFramePos serves only the mouse, so moves are
        /// reported only when the cursor actually changed.
        /// </summary>
        Vector2[] touchInitialPos = new Vector2[2];
        Vector2[] lastFramePos = new Vector2[2];

        /// <summary>
        /// One listener list per finger slot; the array length of 2 bounds every finger index
        /// accepted below.
        /// </summary>
        private IList<IInputListener>[] listeners = new IList<IInputListener>[2];
        private LinkedList<IInputBackListener> backKeyListeners = new LinkedList<IInputBackListener>();

        void Awake ()
		{
			// The first instance becomes the singleton; a later one destroys its own game object.
			if (Instance == null)
				Instance = this;		
			else
				GameObject.Destroy (gameObject);

			StartListenersArray ();
			DontDestroyOnLoad (this);
		}

        void OnLevelWasLoaded(int level) {
            StartListenersArray();
        }

        private void StartListenersArray() {
            for (int i = 0; i < listeners.Length; i++) {
                listeners[i] = new List<IInputListener>();
            }
        }

        void Update ()
		{
            // Only the last-added back listener hears Escape. A null last entry blocks the key for
            // every listener below it.
            if (Input.GetKeyDown(KeyCode.Escape) && backKeyListeners.Count > 0 && backKeyListeners.Last.Value != null) {
                backKeyListeners.Last.Value.OnBackKeyPress();
            }

			if (Input.touchCount > 0) {
				// At most the first two touches are read each frame, fingers with id 2 or higher
				// are skipped, and Stationary touches produce no call.
				for (byte i = 0; i < Input.touchCount && i < this.listeners.Length; i++) {
					Touch touch = Input.GetTouch (i);
					// Listeners follow the finger, not its place among the touches, so the second
					// finger stays the second after the first one lifts.
					byte finger = (byte)touch.fingerId;
					if (finger >= this.listeners.Length) {
						continue;
					}
					switch (touch.phase) {
					case TouchPhase.Began:
						// A second finger coming down cancels the first finger's gesture before
						// starting its own. For example, finger 1 Began sends TouchCanceled to
						// slot 0's listeners.
						if (finger > 0) {
							NotifyAllTouchCancel ((byte)(finger-1));
						}
						this.touchInitialPos [finger] = touch.position;
						NotifyAllTouchDown (touch.position, finger);
						break;
					case TouchPhase.Ended:
						NotifyAllTouchUp (touch.position, finger);
						break;
					case TouchPhase.Canceled:
						NotifyAllTouchCancel (finger);
						break;
					case TouchPhase.Moved:
						NotifyAllTouchMove (touch.position, finger);
						break;
					}
				}
			} else {
				// The mouse fallback runs only when there are no touches; the left button acts as
				// slot 0.
				if (Input.GetMouseButtonDown (0)) {
					this.touchInitialPos [0] = Input.mousePosition;
					this.lastFramePos [0] = Input.mousePosition;
					NotifyAllTouchDown (Input.mousePosition, 0);
				} else if (Input.GetMouseButtonUp (0)) {
					NotifyAllTouchUp (Input.mousePosition, 0);
				} else if (Input.GetMouseButton (0)) {
					if (this.lastFramePos [0] != (Vector2)Input.mousePosition) {
						NotifyAllTouchMove (Input.mousePosition, 0);
						this.lastFramePos [0] = Input.mousePosition;
					}

				}

				// The right button plays slot 1 and, like a second finger, first cancels slot 0.
				if (Input.GetMouseButtonDown (1)) {
					NotifyAllTouchCancel (0);
					this.touchInitialPos [1] = Input.mousePosition;
					this.lastFramePos [1] = Input.mousePosition;
					NotifyAllTouchDown (Input.mousePosition, 1);
				} else if (Input.GetMouseButtonUp (1)) {
					NotifyAllTouchUp (Input.mousePosition, 1);
				} else if (Input.GetMouseButton (1)) {
					if (this.lastFramePos [1] != (Vector2)Input.mousePosition) {
						NotifyAllTouchMove (Input.mousePosition, 1);
						this.lastFramePos [1] = Input.mousePosition;
					}
				}
			}
		}

		private void NotifyAllTouchDown (Vector2 pos, byte finger)
		{
			for (int i = 0; i < this.listeners[finger].Count; i++) {
				this.listeners [finger] [i].TouchDown (pos);
			}
		}

		private void NotifyAllTouchUp (Vector2 pos, byte finger)
		{
			for (int i = 0; i < this.listeners[finger].Count; i++) {
				this.listeners [finger] [i].TouchUp (pos);
			}
		}

		private void NotifyAllTouchMove (Vector2 pos, byte finger)
		{
			for (int i = 0; i < this.listeners[finger].Count; i++) {
				// Listeners receive the gesture's start position and current position, not a
				// per-frame delta.
				this.listeners [finger] [i].TouchMoved (touchInitialPos [finger], pos);
			}
		}

		private void NotifyAllTouchCancel (byte finger)
		{
			for (int i = 0; i < this.listeners[finger].Count; i++) {
				this.listeners [finger] [i].TouchCanceled ();
			}
		}

		public void AddListener (IInputListener listener, byte finger)
		{
            // The lists may not exist yet if a listener registers before Awake runs, so they are
            // created on demand.
            if (this.listeners[0] == null) {
                StartListenersArray();
            }
			// Finger listeners are added only once. Back listeners below are not de-duplicated,
			// and Remove takes out only the first match.
			if (!this.listeners[finger].Contains (listener)) {
				this.listeners[finger].Add (listener);
			}
		}

		public void RemoveListener (IInputListener listener, byte finger)
		{
            if (this.listeners[0] == null) {                
                StartListenersArray();
            }
			this.listeners[finger].Remove (listener);
		}

        public void AddListener(IInputBackListener listener)
        {
            this.backKeyListeners.AddLast(listener);
        }

        public void RemoveListener(IInputBackListener listener)
        {
            this.backKeyListeners.Remove(listener);
        }

	}
}
