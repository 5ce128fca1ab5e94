/*
 * Drives the player ship during a level. It builds per-run stat objects from the persistent player
 * data, turns collisions into shield and health damage, and ends the level on a fatal hit or on
 * touching a Planet or DarkHole. Invincibility is one switch over the collider, the force flag and
 * the tag. The level state sets it through OnLevelStateChange, and MakeInvincible sets it for a
 * timed period, whose countdown in Update hands control back to the level state. LoadData equips
 * gears from the saved loadout, and SaveData writes the run's points, records and distance back to
 * the persistent data.
 */
using UnityEngine;

using Assets.Scripts.PlayerPkg.Stats;
using Assets.Scripts.PlayerPkg.CameraPkg;
using Assets.Scripts.PlayerPkg.Gears;
using Assets.Scripts.GUI;
using Assets.Scripts.Environment;
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.Security;
using Assets.Scripts.Analytics;
using Assets.Scripts.Environment.Map;


namespace Assets.Scripts.PlayerPkg
{

    /// <summary>
    /// Player ship for a run. One instance per level; it listens to level state changes to toggle
    /// invincibility.
    /// </summary>
    public class Player : MonoBehaviour, ILevelStateListener
    {
        /// <summary>
        /// Set by the first Player to wake; Revive reads the movement component through it.
        /// </summary>
        public static Player Instance;
        
        public PlayerCamera playerCamera;

        public Animator shieldAnimator;
        public Animator shipUpdateAnimator;
        public AudioClip impactSound;
        public Transform[] slotsGear;
        public Transform supplySlot;

        /// <summary>
        /// Seconds during which further damaging hits are ignored after one lands; canHit is
        /// cleared on a hit and restored by WaitHitDelay.
        /// </summary>
        private const float HIT_DELAY = 0.5f;
        private bool canHit = true;


        public PlayerMovement Movement;

        public AudioClip OnReviveSound;
        public AudioClip OnShieldOverSound;

        /// <summary>
        /// Plain counter exposed through EventsCompleted; nothing in this class changes it.
        /// </summary>
        private int eventsCompleted;

        public int EventsCompleted
        {
            get { return eventsCompleted; }
            set { eventsCompleted = value; }
        }

        /// <summary>
        /// Seconds left on a timed invincibility; Update counts it down, and zero or below means no
        /// timer is running.
        /// </summary>
        private float timeLeftInvincible;

        /// <summary>
        /// Gates the per-frame regeneration calls in Update; ResetStats turns it on.
        /// </summary>
        public bool ProcessStats { get; set; }

        /// <summary>
        /// Turning this on makes the collider a trigger, and Unity does not call OnCollisionEnter2D
        /// for triggers, so while invincible no hit, sound, shake or Planet/DarkHole ending is
        /// processed. The getter reads the trigger flag back, so it reflects whatever set it last.
        /// </summary>
        public bool Invincible
        {
            set
            {
                GetComponent<MovimentableObject>().IsAcceptingForces = !value;
                GetComponent<Collider2D>().isTrigger = value;
                gameObject.tag = value ? "MainPlayerInvincible" : "MainPlayer";
            }
            get { return GetComponent<Collider2D>().isTrigger; }
        }

        public PlayerSessionShield Shield { get; private set; }
        public PlayerSessionHealth Health { get; private set; }
        public PlayerSessionPropellant Propellant { get; private set; }
        public PlayerSessionShots Shots { get; private set; }
        public PlayerSessionDataPoints DataPoints { get; private set; }
        public PlayerGears Gears { get; private set; }
        public PlayerSupplies Supplies { get; private set; }

        public void PlayAnimation(PlayerAnimation playerAnimation)
        {
            switch (playerAnimation)
            {
                case PlayerAnimation.SHIP_UPDATE:
                    shipUpdateAnimator.SetTrigger("eventFinish");
                    break;
                case PlayerAnimation.SHIP_INVENCIBLE:
                    shipUpdateAnimator.SetTrigger("startInvencible");
                    break;
            }
        }


        /// <summary>
        /// The tag is checked twice: the first pass shakes the camera for Missile, EnemyShip and
        /// Meteor but not Enemy_Bullet, and the second pass applies damage.
        /// </summary>
        void OnCollisionEnter2D(Collision2D collision)
        {
            switch (collision.gameObject.tag)
            {
                case "Missile":
                case "EnemyShip":
                case "Meteor":
                    playerCamera.ShakeCam(0.1f, 0.3f);
                    break;
            }

            switch (collision.gameObject.tag)
            {
                case "Missile":
                case "EnemyShip":
                case "Enemy_Bullet":
                case "Meteor":
                    // The impact sound plays on every damaging contact, even inside the hit delay
                    // when the hit itself is ignored.
                    SoundManager.Instance.PlayAudio(impactSound);
                    
                    if (canHit)
                    {
                        // A true result from Shield.Hit passes the hit on to Health, and a true
                        // result from Health.Hit ends the level; a false result means the shield
                        // took it, and the animator gets the remaining shield value.
                        if (Shield.Hit())
                        {
                            if (Health.Hit())
                            {
                                LevelManager.Instance.LevelEnd();
                            }
                        }
                        else
                        {
                            shieldAnimator.SetTrigger("ShieldImpact");
                            shieldAnimator.SetInteger("ShieldValue", Shield.Shield.GetValue());

                            if (Shield.Shield.GetValue() == 0)
                            {
                                SoundManager.Instance.PlayAudio(OnShieldOverSound);
                            }
                        }
                        if (GamePreferences.FORCE_FEEDBACK.GetValue())
                        {
                            Handheld.Vibrate();
                        }

                        // Example: a meteor at 0 s does damage, a bullet at 0.3 s only plays the
                        // sound, and a hit at 0.6 s does damage again.
                        canHit = false;
                        StartCoroutine(WaitHitDelay());
                    }
                    

                    break;
                // These end the level at once, regardless of shield, health or hit delay.
                case "Planet":
                case "DarkHole":
                  
                    LevelManager.Instance.LevelEnd();
                    break;
            }
            
        }

        System.Collections.IEnumerator WaitHitDelay()
        {
            yield return new WaitForSeconds(HIT_DELAY);
            canHit = true;
        }

        /// <summary>
        /// The stat objects are built before ResetStats, which reads their limits from
        /// GameManager.Instance.MainPlayerData, so GameManager must already exist here.
        /// </summary>
        void Awake()
        {
            //Check if instance already exists
            if (Instance == null)

                //if not, set instance to this
                Instance = this;

            //If instance already exists:
            else

                //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a Player.
                Destroy(gameObject);

            Shots = new PlayerSessionShots();
            Propellant = new PlayerSessionPropellant();
            Shield = new PlayerSessionShield();
            Health = new PlayerSessionHealth();
            DataPoints = new PlayerSessionDataPoints();

            Gears = new PlayerGears(slotsGear);
            Supplies = new PlayerSupplies(supplySlot);

            ResetStats();
        }

        private void Start()
        {
            // OnDestroy removes this registration so LevelManager keeps no destroyed listener.
            LevelManager.Instance.AddStateListener(this);
        }

        private void OnDestroy()
        {
            LevelManager.Instance.RemoveStateListener(this);
        }

        void Update()
        {
            if (ProcessStats)
            {
                Propellant.UpdateStat();
                Shield.UpdateStat();
                DataPoints.UpdateStat();
                Shots.UpdateStat();
            }

            if (timeLeftInvincible > 0.0f)
            {
                timeLeftInvincible -= Time.deltaTime;

                // Crossing zero hands invincibility back to the level state once, so a state that
                // protects the ship keeps it. The leftover negative value keeps this block from
                // running again.
                if (timeLeftInvincible <= 0.0f)
                {
                    OnLevelStateChange(LevelManager.Instance.State, LevelManager.Instance.State);
                    // The animator trigger fires once, at the same moment invincibility is handed
                    // back.
                    shipUpdateAnimator.SetTrigger("endInvencible");
                }
            }
        }

        /// <summary>
        /// Only RUNNING_FORWARD and REVIVING make the ship invincible; every other state clears it,
        /// including a timed invincibility still counting down. oldState is not read.
        /// </summary>
        public void OnLevelStateChange(LevelState oldState, LevelState newState)
        {
            switch (newState)
            {
                case LevelState.RUNNING_FORWARD:
                case LevelState.REVIVING:
                    Invincible = true;
                    break;
                default:
                    Invincible = false;
                    break;
            }
        }

        /// <summary>
        /// Resets the player stats and all the stat charges
        /// </summary>
        private void ResetStats()
        {
            // Max values come from the persistent attributes; shots are fixed at 5 rather than
            // read from saved data.
            Health.MaxHealth = new SafeSByte(GameManager.Instance.MainPlayerData.Health.GetValue());
            Shield.MaxShield = new SafeSByte(GameManager.Instance.MainPlayerData.Shield.GetValue());
            Shield.RegenRate = GameManager.Instance.MainPlayerData.ShieldRegen.GetValue();
            Propellant.MaxPropelant = GameManager.Instance.MainPlayerData.Propellant.GetValue().GetValue();
            Propellant.RegenRate = GameManager.Instance.MainPlayerData.PropellantRegen.GetValue();

            Shots.MaxShots = new SafeSByte(5);

            // Health is reset only here, so ResetStatsCharge refills shield, propellant and shots
            // but leaves damage taken.
            DataPoints.Reset();
            Health.Reset();
            ResetStatsCharge();

            ProcessStats = true;
        }

        public void ResetStatsCharge()
        {
            Shield.Reset();
            Propellant.Reset();
            Shots.Reset();
        }

        /// <summary>
        /// Apply the aditionals or decrements of an event gear to the player stats
        /// Best Usage is at the end of an event
        /// </summary>
        /// <param name="changesSet">Array containing the aditionals/decrements</param>
        public void ApplyEventChanges(sbyte[] changesSet)
        {
            // Expects at least five entries in this order: health, shield, propellant, shots,
            // points. A negative points entry takes collected points off, down to none.
            Health.MaxHealth += changesSet[0];
            Shield.MaxShield += changesSet[1];
            Propellant.MaxPropelant += changesSet[2];
            Shots.MaxShots += changesSet[3];
            // Zero takes this branch and adds nothing.
            if (changesSet[4] >= 0)
            {
                DataPoints.AddDataPoints(new SafeUInt(System.Convert.ToUInt32(changesSet[4])));
            }
            else
            {
                // Negating the sbyte gives an int, so even -128 becomes 128 before the uint cast;
                // for example, -5 removes 5 points.
                DataPoints.RemoveDataPoints(new SafeUInt((uint)-changesSet[4]));
            }
        }

        /// <summary>
        /// Loads the player items and supplies
        /// </summary>
        public void LoadData()
        {
            // Each slot gets the saved id for its type. The same ids are then looked up again only
            // to log analytics, and a lookup returning null skips the log.
            Gears.SetGear(GearType.POWERUP, GameManager.Instance.MainPlayerData.EquippedGears[GearType.POWERUP]);
            Gears.SetGear(GearType.STATS, GameManager.Instance.MainPlayerData.EquippedGears[GearType.STATS]);
            Gears.SetGear(GearType.WEAPON, GameManager.Instance.MainPlayerData.EquippedGears[GearType.WEAPON]);

            AbstractGear gear;

            if ((gear = GearFactory.Instance.GetGear(GearType.POWERUP, GameManager.Instance.MainPlayerData.EquippedGears[GearType.POWERUP], false)) != null)
                AlroniaAnalytics.LogGearEquipped(GearType.POWERUP, gear.Name);

            if ((gear = GearFactory.Instance.GetGear(GearType.STATS, GameManager.Instance.MainPlayerData.EquippedGears[GearType.STATS], false)) != null)
                AlroniaAnalytics.LogGearEquipped(GearType.STATS, gear.Name);

            if ((gear = GearFactory.Instance.GetGear(GearType.WEAPON, GameManager.Instance.MainPlayerData.EquippedGears[GearType.WEAPON], false)) != null)
                AlroniaAnalytics.LogGearEquipped(GearType.WEAPON, gear.Name);
            
            // After supplies load, the persistent data point manager is reset; SaveData later
            // writes this run's total into it.
            Supplies.LoadSupplies();
            GameManager.Instance.MainPlayerData.DataPointManager.Reset();
        }

        public void SaveData()
        {
            GameManager.Instance.MainPlayerData.DataPointManager.SetValue(DataPoints.DataPoints);

            // A new high score also snapshots the equipped supplies, copying EquippedSupplies into
            // EquippedSuppliesHighestDataPoints over the source's length.
            if (GameManager.Instance.MainPlayerData.DataPointManager.Coins > GameManager.Instance.MainPlayerData.HighestDataPoints)
            {
                GameManager.Instance.MainPlayerData.HighestDataPoints = GameManager.Instance.MainPlayerData.DataPointManager.Coins;
                System.Array.Copy(GameManager.Instance.MainPlayerData.EquippedSupplies, GameManager.Instance.MainPlayerData.EquippedSuppliesHighestDataPoints, GameManager.Instance.MainPlayerData.EquippedSupplies.Length);
            }

            SafeUInt traveledDistance = new SafeUInt((uint)GetComponent<PlayerMovement>().TraveledDistance.GetValue());

            // The longest distance only grows; a tie keeps the stored value.
            if (GameManager.Instance.MainPlayerData.LongerDistance < traveledDistance)
                GameManager.Instance.MainPlayerData.LongerDistance = traveledDistance;

            AlroniaAnalytics.LogLevelEnd(DataPoints.DataPoints.GetValue(), traveledDistance.GetValue());
        }

        public void ResetEquippedSupplies()
        {
            // Clears every equipped supply flag; the snapshot taken with a high score is left as
            // it was.
            for (int i = 0; i < GameManager.Instance.MainPlayerData.EquippedSupplies.Length; i++)
            {
                GameManager.Instance.MainPlayerData.EquippedSupplies[i] = false;
            }
        }

        /// <summary>
        /// Restarts the timer instead of adding to it: calling with 3 while 5 seconds remain leaves
        /// 3.
        /// </summary>
        public void MakeInvincible(float seconds)
        {
            timeLeftInvincible = seconds;
            Invincible = true;
            PlayAnimation(PlayerAnimation.SHIP_INVENCIBLE);
        }

        /// <summary>
        /// Make a ship revive from an distance away.
        /// </summary>
        /// <param name="timeToWait">Time until revive resolves</param>
        /// <param name="onReviveFinished">Action that will be called at the end of the revive animation</param>
        public void Revive(byte timeToWait, float timeInvencible, UnityEngine.Events.UnityAction onReviveFinished)
        {
            // Covers the whole countdown, since timeToWait is both the timer length and the
            // countdown length.
            MakeInvincible(timeToWait);

            // Revive
            PlayerMovement playerMovement = Player.Instance.GetComponent<PlayerMovement>();
            // The movement type is saved so the callback can restore it after the teleport to the
            // start position.
            PlayerMovementTypes originalMovementType = playerMovement.GetMovementType();
            playerMovement.SetMovementType(PlayerMovementTypes.TELEPORT);
            playerMovement.MoveToStart();

            CountdownFeedback.Instance.ShowCountdown(timeToWait, () =>
            {
                LevelManager.Instance.SetState(LevelState.RUNNING);
                playerMovement.SetMovementType(originalMovementType);
                // Runs after SetState, so if setting RUNNING reaches OnLevelStateChange here,
                // which clears invincibility for that state, the fresh timed invincibility still
                // wins.
                MakeInvincible(timeInvencible);
                SoundManager.Instance.PlayAudio(OnReviveSound);

                if (onReviveFinished != null)
                    onReviveFinished();
            });
        }
    }
}
