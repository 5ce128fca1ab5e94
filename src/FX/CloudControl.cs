/*
 * Moves each cloud transform away from its starting local position. The horizontal shift is
 * opposite to the player's x position times horizontalScrollFactor. The vertical drop uses the
 * same speed-driven time shift as BackgroundControl, wrapped to [0,1). Start must run before
 * Update, because it caches the start positions and finds the player by the MainPlayer tag. Reset
 * restarts the vertical cycle.
 */
using UnityEngine;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.FX
{
    public class CloudControl : MonoBehaviour
    {

        public PlayerMovement PlayerMovement;

        public Transform[] clouds;
        public float scrollSpeed;
        public float horizontalScrollFactor;

        private Vector2[] cloudsInitialPos;

        private Transform playerTransform;

        public float initialTime;

        // Use this for initialization
        void Start()
        {
            playerTransform = GameObject.FindGameObjectWithTag("MainPlayer").transform;

            cloudsInitialPos = new Vector2[clouds.Length];
            for (int i = 0; i < cloudsInitialPos.Length; i++)
                cloudsInitialPos[i] = clouds[i].localPosition;
        }

        // Update is called once per frame
        void Update()
        {
            // Example: player x 2 with factor 0.5 moves every cloud 1 unit left.
            float horizontalScroll = playerTransform.localPosition.x * horizontalScrollFactor;


            float time = Time.time - initialTime;

            float sumValue = scrollSpeed * PlayerMovement.VelocityScale;
            initialTime = initialTime - sumValue;

            time = Time.time - initialTime; //recalcula o time fazendo o efeito de parallax

            // Clouds fall by up to one local unit and then jump back to their start height as the
            // value wraps.
            float y = Mathf.Repeat(time * scrollSpeed, 1);

            for (int i = 0; i < clouds.Length; i++)
            {
                Vector2 pos = new Vector2(cloudsInitialPos[i].x - horizontalScroll, cloudsInitialPos[i].y - y);
                clouds[i].localPosition = pos;
            }
        }

        public void Reset() {
            initialTime = Time.time;
        }
    }
}
