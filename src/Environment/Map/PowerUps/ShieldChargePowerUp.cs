/*
 * Grants one of three shield power-up effects when the player collects it, chosen by the static
 * Type that every instance shares. NORMAL adds shield and finishes at once, INVENCIBLE makes the
 * player invincible with an on-screen timer and finishes at once, and REACTIVE adds a smaller
 * shield amount and defers the finish callback. In REACTIVE mode the component listens to the
 * player's shield stat, remembers the shield value just after the regen, and shows a waiting
 * prefab on the player. When a later notification finds the shield below that value, the player
 * gets one shot, the prefab is removed and the stored callback runs.
 */
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps {
    public class ShieldChargePowerUp : PowerUpComponent, IPlayerSessionStatListener {

        /// <summary>
        /// The enum value is cast to an int to index PowerUpAnimators and FeedbackAnimators, so its
        /// order must match the order of those arrays.
        /// </summary>
        public enum PowerUpType {

            NORMAL,
            INVENCIBLE,
            REACTIVE

        }

        private const sbyte QUANTITY_TO_REGEN = 2;
        private const byte INVENCIBLE_TIME = 10;
        private const sbyte REACTIVE_REGEN = 1;

        public GameObject ShieldWaitingHitPrefab;
        public AudioClip ShieldRegenSound;

        /// <summary>
        /// Static, so setting it changes the behaviour and animators of every shield power-up, not
        /// only one instance.
        /// </summary>
        public static PowerUpType Type = PowerUpType.NORMAL;

        private SafeSByte lastShieldValue;
        private OnFinishPowerUpInteraction callback;
        private GameObject animationGameObject;

        protected override void InternalOnStart() { }

        protected override void InternalOnDestroy() { }

        public override RuntimeAnimatorController GetPowerUpAnimator() {
            return PowerUpAnimators[(int) Type];
        }

        public override RuntimeAnimatorController GetPowerUpFeedbackAnimator() {
            return FeedbackAnimators[(int) Type];
        }

        /// <summary>
        /// The regen sound plays in every branch, and the callback is stored after the switch so
        /// that Notify can call it later in REACTIVE mode.
        /// </summary>
        public override void OnPlayerGetPowerUp(OnFinishPowerUpInteraction callback) {
            switch(Type) {

                case PowerUpType.NORMAL:
                    Player.Instance.Shield.Shield += QUANTITY_TO_REGEN;
                    callback();
                    break;
                case PowerUpType.INVENCIBLE:
                    Player.Instance.MakeInvincible(INVENCIBLE_TIME);
                    PowerUpTimeLeftDisplay.Instance.ShowTimer(INVENCIBLE_TIME);
                    callback();
                    break;
                case PowerUpType.REACTIVE:
                    Player.Instance.Shield.Shield += REACTIVE_REGEN;
                    Player.Instance.Shield.AddListener(this);
                    // Taken after the regen of 1, so only a later loss of shield counts as the hit
                    // that triggers the reward.
                    lastShieldValue = Player.Instance.Shield.Shield;
                    animationGameObject = Instantiate(ShieldWaitingHitPrefab);
                    animationGameObject.transform.SetParent(Player.Instance.transform, false);
                    break;

            }
            SoundManager.Instance.PlayAudio(ShieldRegenSound);
            this.callback = callback;
        }

        public void Notify(IPlayerSessionStat stat) {
            // Any stat notification reaches here; only a drop below the remembered value acts, and
            // a rise or an unchanged value does nothing.
            if(lastShieldValue > Player.Instance.Shield.Shield) {
                Player.Instance.Shots.Quantity += 1;
                Destroy(animationGameObject);
                callback();
            }
        }

        private void OnDestroy() {
            Player.Instance.Shield.RemoveListener(this);
            if(animationGameObject != null) {
                Destroy(animationGameObject);
            }
        }

    }

}
