/*
 * Tracks a session's shot count. MaxShots is clamped to 0–6, and every change to it refills
 * Quantity to the new maximum. Quantity is capped at MaxShots, and each write to it notifies the
 * single registered listener. UpdateStat adds one shot per SHOT_DELAY seconds of Time.deltaTime
 * while Player.Instance.Shots is below its maximum.
 */
using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Stats
{
    public class PlayerSessionShots : IPlayerSessionStat
    {
        private IPlayerSessionStatListener listener;

        private const float SHOT_DELAY = 15f;
        /// <summary>
        /// Countdown to the next regenerated shot. UpdateStat decrements it only while shots are
        /// below maximum, so a partly spent countdown is kept while the count is full.
        /// </summary>
        private float nextShotTime = SHOT_DELAY;

        private const sbyte LIMIT = 6;

        private const sbyte MIN_LIMIT = 0;

        private SafeSByte maxShots = new SafeSByte(5);
        private SafeSByte quantity = new SafeSByte(5);

        public SafeSByte MaxShots
        {
            get
            {
                return maxShots;
            }

            set
            {
                if(value.GetValue() > LIMIT)
                {
                    value = new SafeSByte(LIMIT);
                }

                else if(value.GetValue() < MIN_LIMIT)
                {
                    value = new SafeSByte(MIN_LIMIT);
                }

                maxShots = value;
                // Writing through the Quantity setter refills shots to the new cap and fires
                // Notify, so raising 5 to 6 leaves Quantity at 6.
                Quantity = value;
            }
        }
        public SafeSByte Quantity
        {
            get
            {
                return quantity;
            }

            set
            {
                quantity = value;

                if (quantity > MaxShots)
                    quantity = MaxShots;

                Notify();
            }
        }

        private void Notify()
        {
            if (listener != null)
                listener.Notify(this);
        }

        public bool CanAddMaxShots()
        {
            return MaxShots.GetValue() < LIMIT;
        }

        public bool CanRemoveMaxShots()
        {
            return MaxShots.GetValue() > MIN_LIMIT;
        }

        public void Reset()
        {
            Quantity = MaxShots;
        }

        public void UpdateStat()
        {
            if(Player.Instance.Shots.Quantity < Player.Instance.Shots.MaxShots)
            {
                nextShotTime -= Time.deltaTime;

                // Example: starting at 15 with 0.02 s frames, about 750 frames below maximum pass
                // before one shot is added and the countdown restarts at 15.
                if(nextShotTime < 0)
                {
                    Player.Instance.Shots.Quantity += 1;
                    nextShotTime = SHOT_DELAY;
                }
            }
        }

        public void AddListener(IPlayerSessionStatListener listener)
        {
            this.listener = listener;
            Notify();
        }

        public void RemoveListener(IPlayerSessionStatListener listener) { }

        public SafeSByte GetValue()
        {
            return Quantity;
        }
    }
}
