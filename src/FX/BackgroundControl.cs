/*
 * Scrolls a background texture and two parallax layers vertically by writing the y offset of each
 * material's _MainTex. The offset comes from time since initialTime, wrapped to [0,1) and scaled
 * by scrollSpeed plus a per-layer bonus. When a PlayerMovement is set, each frame pushes
 * initialTime back in proportion to the player's speed, so the scroll runs faster as the player
 * moves faster. The original offset is saved at Start and written back on disable, because
 * sharedMaterial changes affect every user of the material. GetColorOfPos uses the current
 * background offset to tell which colour band lies under a world position.
 */
using Assets.Scripts.PlayerPkg;
using UnityEngine;

namespace Assets.Scripts.FX
{
    public class BackgroundControl : MonoBehaviour
    {

        public PlayerMovement PlayerMovement;
        public CloudControl cloudControl;

        public Renderer backgroundRenderer;
        public float scrollSpeed;

        public Renderer layerA;
        public float layerASpeedBonus;

        public Renderer layerB;
        public float layerBSpeedBonus;

        public float[] colorPositions;
        public BackgroundColorEnum[] colors;

        public bool ProcessParallax;

        /// <summary>
        /// Only its x is reused while scrolling, so horizontal placement stays as authored.
        /// </summary>
        private Vector2 savedOffset;

        public float initialTime;

        private float actualBackgroundOffset;

        public static BackgroundControl Instance;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            if (backgroundRenderer != null)
                savedOffset = backgroundRenderer.sharedMaterial.GetTextureOffset("_MainTex");
     
        }

        void Update()
        {
            if(ProcessParallax) { 
                float time = Time.time - initialTime;

                if(PlayerMovement != null) {

                    float sumValue = scrollSpeed * PlayerMovement.VelocityScale;
                    // The shift accumulates, so effective time grows by scrollSpeed *
                    // VelocityScale extra on every frame; at speed 0 the scroll runs at plain
                    // time.
                    initialTime = initialTime - sumValue;

                    time = Time.time - initialTime; //recalcula o time fazendo o efeito de parallax
                }

                if (backgroundRenderer != null)
                    actualBackgroundOffset = UpdateOffset(time, backgroundRenderer, 0);
                UpdateOffset(time, layerA, layerASpeedBonus);
                UpdateOffset(time, layerB, layerBSpeedBonus);
            }
                        
        }

        private float UpdateOffset(float time, Renderer render, float speedBonus)
        {
            // Example: time 10, scrollSpeed 0.05, bonus 0 gives 0.5; at time 30 it gives 1.5,
            // which wraps to 0.5.
            float y = Mathf.Repeat(time * (scrollSpeed + speedBonus), 1);
            Vector2 offset = new Vector2(savedOffset.x, y);
            SetTextureOffset(render, offset);

            return y;
        }

        void OnDisable()
        {
            if (backgroundRenderer != null)
                backgroundRenderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
        }

        private void SetTextureOffset(Renderer render, Vector2 offset) {
            render.sharedMaterial.SetTextureOffset("_MainTex", offset);
        }

        public void Reset() {
            // Restarts scrolling from offset 0 and resets the clouds too, so both layers stay in
            // step.
            initialTime = Time.time;

            if(cloudControl != null)
                cloudControl.Reset();
        }

        public BackgroundColorEnum GetColorOfPos(Vector2 position) {

            // Fraction of this object's height, measured from its bottom edge, plus the scroll
            // offset. Example: y 0, scale 10, point at y 0 gives (0 - (-5)) / 10 = 0.5.
            float value = ((position.y - (transform.position.y - transform.localScale.y/2f)) / transform.localScale.y) + actualBackgroundOffset;

            int actualIndex = 0;
            // The index is the number of thresholds the value exceeds, so colors needs one more
            // entry than colorPositions. Example: thresholds 0.3 and 0.6 with a value of 0.5 give
            // index 1.
            for(int i=0; i<colorPositions.Length; i++) {
                if(value > colorPositions[i]) {
                    actualIndex++;
                }
            }

            return colors[actualIndex];
        }


    }
}
