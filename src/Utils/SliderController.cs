using System;
using Assets.Scripts.GUI.PausedMenu;
using Assets.Scripts.PlayerPkg;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Controlador do Slider.
    /// </summary>
    public class SliderController : MonoBehaviour, IInputListener
    {

        #region Constants

        /// <summary>
        /// Velocidade em que o botão se move ao voltar a posição inicial.
        /// </summary>
        private const float BACKING_VELOCITY = 5.0f;

        #endregion

        #region Public Members

        /// <summary>
        /// Botão que será deslocado pelo USUARIO.
        /// </summary>
        public RectTransform sliderButton;

        /// <summary>
        /// Imagem do botão.
        /// </summary>
        public Image sliderImage;

        /// <summary>
        /// Área que o botão pode se deslocar.
        /// </summary>
        public RectTransform sliderArea;

        /// <summary>
        /// Array de imagens que passam o botão em ordem para deslizamento.
        /// </summary>
        public Sprite[] frames;

        /// <summary>
        /// O valor atual, novo valor, valor que faz as atualizações.
        /// </summary>
        private int value;

        /// <summary>
        /// Se o usuario esta deslocando o botão.
        /// </summary>
        private bool sliding;

        /// <summary>
        /// Última posição de toque processada.
        /// </summary>
        private Vector2 oldPosition;

        /// <summary>
        /// Tempo real do último quadro.
        /// </summary>
        private float initialTime;

        /// <summary>
        /// Delta time local do jogo. (Importante para removermos a escala de tempo do ciclo de desenho interno do Unity).
        /// </summary>
        private float deltaTime;

        #endregion

        #region Unity Methods

        // Use this for initialization
        void Start()
        {
            sliding = false;
            // Input is received from the first finger. OnDestroy removes it with the same finger
            // so the controller keeps no destroyed listener.
            InputController.Instance.AddListener(this, 0);
            oldPosition = Vector2.zero;
            initialTime = Time.realtimeSinceStartup;
        }

        private void OnDestroy()
        {
            InputController.Instance.RemoveListener(this, 0);
        }

        // Update is called once per frame
        void Update()
        {
            // Real time is measured per frame so the return speed does not depend on
            // Time.timeScale.
            deltaTime = Time.realtimeSinceStartup - initialTime;
            initialTime = Time.realtimeSinceStartup;

            if (!sliding)
            {
                // The button only moves down, into negative y, so the absolute value is its
                // distance from rest.
                float positionY = Math.Abs(sliderButton.localPosition.y);

                if (positionY > 0)
                {
                    // The Lerp factor is deltaTime times 5, e.g. about 0.083 at 60 fps, so each
                    // frame covers roughly 8% of the remaining distance.
                    sliderButton.localPosition = Vector2.Lerp(sliderButton.localPosition, Vector2.zero, deltaTime * BACKING_VELOCITY);

                    // The frame index follows the drag fraction, e.g. height 200, 4 frames and y
                    // of -100 give frame 2.
                    value = (int)((positionY * frames.Length) / sliderArea.rect.height);
                }
            }
            else
            {
                // Reaching the last frame while the finger is still down exits the game. This is
                // checked every frame.
                if (value == frames.Length -1)
                {
                    PauseMenuManager.Instance.ExitGame();
                }
            }

            // When the distance equals the full height, value equals frames.Length, and this guard
            // skips that out-of-range index.
            if (value < frames.Length)
                setImageButton(frames[value]);
        }

        #endregion

        #region Input

        /// <summary>
        /// Evento de toque na tela.
        /// </summary>
        /// <param name="pos"></param>
        public void TouchDown(Vector2 pos)
        {
            pos = toLocalPosition(pos);

            // Sliding starts only if the touch begins inside the button's rect; the first move is
            // measured from this touch.
            if (sliderButton.rect.Contains(pos))
            {
                sliding = true;
                oldPosition = pos;
            }
        }

        public void TouchMoved(Vector2 initialPos, Vector2 newPos)
        {
            if (sliding)
            {
                newPos = toLocalPosition(newPos);

                //Obtém o delta Y
                float deltaY = newPos.y - oldPosition.y;

                //Calcula a posição atual em Y
                float actualPoint = Math.Abs(sliderButton.localPosition.y);

                // Only downward moves (negative deltaY) move the button. Upward moves are ignored,
                // and the button goes back only after release.
                bool deslocationSide = deltaY < 0;

                if (deslocationSide)
                {
                    if (actualPoint < sliderArea.rect.height)
                    {
                        // An overshoot snaps the button to the bottom and selects the last frame.
                        if ((Math.Abs(deltaY) + actualPoint) >= sliderArea.rect.height)
                        {
                            sliderButton.localPosition = new Vector3(sliderButton.localPosition.x, sliderArea.rect.height * -1, sliderButton.localPosition.z);
                            value = frames.Length - 1;
                        }
                        else
                        {
                            sliderButton.localPosition = new Vector3(0, sliderButton.localPosition.y + deltaY);
                            // Uses the position from before this move, so the frame lags one move
                            // behind.
                            value = (int)((actualPoint * frames.Length) / sliderArea.rect.height);
                        }
                    }
                }

                // Stored on every move, even when the button does not move, so the next delta is
                // measured from the last processed touch.
                oldPosition = newPos;
            }
        }

        public void TouchUp(Vector2 pos)
        {
            sliding = false;
        }

        public void TouchCanceled()
        {
            sliding = false;
        }

        private Vector2 toLocalPosition(Vector2 pos)
        {
            // Needs Camera.main. Converts screen space to world space, then to sliderArea's local
            // space.
            return sliderArea.InverseTransformPoint(Camera.main.ScreenToWorldPoint(pos));
        }

        private void setImageButton(Sprite spriteButton)
        {
            sliderImage.sprite = spriteButton;
        }

        #endregion
    }

}
