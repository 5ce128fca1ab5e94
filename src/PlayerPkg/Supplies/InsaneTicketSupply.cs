/*
 * Launches the player at level start. Equip registers StartHandle, which sets the level to
 * RUNNING_FORWARD, sets the player's velocity to VELOCITY along +y, suspends level events and
 * attaches a data point attractor to the player. FixedUpdate waits until the player has traveled
 * more than DISTANCE_TO_TRAVEL. It then restores events and the RUNNING state, grants
 * TIME_INVINCIBLE of invincibility, deactivates the attractor and destroys this supply.
 */
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.PowerUps;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Supplies
{
    public class InsaneTicketSupply : AbstractSupply
    {
        private const float VELOCITY = 40f;
        private const float DISTANCE_TO_TRAVEL = 500;
        private const float TIME_INVINCIBLE = 3f;
        public Transform DataPointAttractorPrefab;
        DataPointAttractor dataPointAttractor;


        PlayerMovement playerMovement;

        public override void Equip()
        {
            LevelManager.Instance.AddLevelStartHandler(StartHandle, true);
        }

        private void FixedUpdate()
        {
            // playerMovement is set only in StartHandle's launch branch, so before launch this
            // check does nothing.
            if(playerMovement != null && playerMovement.TraveledDistance.GetValue() > DISTANCE_TO_TRAVEL)
            {
                LevelManager.Instance.IgnoreEvents = false;
                LevelManager.Instance.RemoveLevelStartHandler(StartHandle);
                LevelManager.Instance.SetState(LevelState.RUNNING);
                Player.Instance.MakeInvincible(TIME_INVINCIBLE);
                dataPointAttractor.Desactive();
                Destroy(this.gameObject);
            }
        }


        bool StartHandle()
        {
            // In the tutorial or a paused start the launch is skipped: an attractor is created but
            // deactivated, and the supply object is destroyed.
            if(LevelManager.Instance.State == LevelState.RUNNING_TUTORIAL || LevelManager.Instance.State == LevelState.PAUSED)
            {
                dataPointAttractor = Instantiate(DataPointAttractorPrefab).gameObject.GetComponent<DataPointAttractor>();
                dataPointAttractor.Desactive();
                Destroy(this.gameObject);
                return true;
            }

            playerMovement = Player.Instance.GetComponent<PlayerMovement>();
            LevelManager.Instance.SetState(LevelState.RUNNING_FORWARD);
            Player.Instance.GetComponent<Rigidbody2D>().velocity = new Vector2(0, VELOCITY);
            LevelManager.Instance.IgnoreEvents = true;
            dataPointAttractor = Instantiate(DataPointAttractorPrefab).gameObject.GetComponent<DataPointAttractor>();
            // Passing false keeps the prefab's local transform, and the next line then centers the
            // attractor on the player.
            dataPointAttractor.transform.SetParent(Player.Instance.transform, false);
            dataPointAttractor.transform.localPosition = Vector2.zero;
            return true;
        }
    }
}
