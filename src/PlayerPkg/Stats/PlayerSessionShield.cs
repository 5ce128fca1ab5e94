using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Stats
{
    /// <summary>
    /// Shield points with a maximum clamped to 1..7, starting at 5/5. While it waits on
    /// propellants, regeneration runs only after the propellant stat reports all full.
    /// </summary>
    public class PlayerSessionShield : IPlayerSessionStat, IPlayerSessionPropellantListener
    {
        /// <summary>
        /// Máximo de escudos que podem ser adquiridos
        /// </summary>
        private const sbyte LIMIT = 7;

        /// <summary>
        /// Mínimo de escudos que podem ser retirados do jogador
        /// </summary>
        private const sbyte MIN_LIMIT = 1;

        /// <summary>
        /// Quantidade percentual que a stat shieldRegen somara
        /// </summary>
        private const float SHIELD_REGEN_RATE_PERCENT = 0.15f;

        /// <summary>
        /// Tempo em que ira demorar para regenerar o escudo do jogador em segundos
        /// </summary>
        private const float SHIELD_REGEN_DELAY = 2;

        /// <summary>
        /// Contador para regenerar o shield
        /// </summary>
        private float shieldRegenDelayActual = 0;

        /// <summary>
        /// Se deve regenerar
        /// </summary>
        private bool regen = false;
        /// <summary>
        /// Se o shield deve esperar todos os propellants estarem cheios antes de regenerar
        /// </summary>
        private bool waitForPropellants = false;

        /// <summary>
        /// Only read and written through RegenRate.
        /// </summary>
        private SafeByte regenRate;

        /// <summary>
        /// Escudo atual do jogador
        /// </summary>
        private SafeSByte shield = new SafeSByte(5);

        /// <summary>
        /// Escudo máximo do jogador
        /// </summary>
        private SafeSByte maxShield = new SafeSByte(LIMIT - 2);

        /// <summary>
        /// Tempo para regenerar o escudo, dependendo do propellant
        /// </summary>
        private float shieldRegenDelay = SHIELD_REGEN_DELAY;

        /// <summary>
        /// Quantidade de Shield regenerado por vez
        /// </summary>
        private SafeSByte shieldRegenValue = new SafeSByte(1);

        /// <summary>
        /// Listeners para notificar no evento de alterar os valores dessa stat
        /// </summary>
        private System.Collections.Generic.List<IPlayerSessionStatListener> listeners = new System.Collections.Generic.List<IPlayerSessionStatListener>();

        public PlayerSessionShield()
        {
            shieldRegenDelayActual = ShieldRegenDelay;
            Shield = maxShield;
            // Registers with Player.Instance.Propellant, so that instance must already exist. It
            // also turns regen off until the first AllPropellantsFull arrives.
            WaitPropellantToRegen(true);
        }

        public float ShieldRegenDelay { get { return shieldRegenDelay; } set { shieldRegenDelay = value; } }

        /// <summary>
        /// Acesso ao valor máximo de escudos
        /// </summary>
        public SafeSByte MaxShield
        {
            get
            {
                return maxShield;
            }

            set
            {
                if (value.GetValue() > LIMIT)
                {
                    value = new SafeSByte(LIMIT);
                }
                else if (value.GetValue() < MIN_LIMIT)
                {
                    value = new SafeSByte(MIN_LIMIT);
                }

                maxShield = value;
                // Lowering the maximum pulls the current shield down, but raising it does not
                // refill.
                if (maxShield < Shield)
                    Shield = maxShield;
            }
        }
        /// <summary>
        /// Acesso ao valor atual do escudo
        /// </summary>
        public SafeSByte Shield
        {
            get
            {
                return shield;
            }

            // Assigns, then caps at the maximum, with no lower bound here. Listeners are notified
            // on every set.
            set
            {
                //Check limit
                if ((shield = value) > maxShield)
                {
                    shield = maxShield;
                }
                Notify();
            }
        }
        
        public SafeByte RegenRate
        {
            get { return regenRate; }
            set
            {
                regenRate = value;
                // Example: rate 3 gives 2 − 2 × 0.15 × 2 = 1.4 s, and rate 7 gives 0.2 s. Higher
                // rates reach zero or below, so UpdateStat adds shield every frame.
                ShieldRegenDelay = SHIELD_REGEN_DELAY - ((regenRate.GetValue() - 1) * SHIELD_REGEN_RATE_PERCENT * SHIELD_REGEN_DELAY);
            }
        }

        /// <summary>
        /// Atualizar valor do shield regen
        /// </summary>
        public void UpdateStat()
        {
            if (regen)
            {
                // Adds one point per elapsed delay, and the setter clamps at the maximum. Ticks
                // keep firing and notifying at full shield.
                shieldRegenDelayActual -= Time.deltaTime * Assets.Scripts.Core.Alronia.timeScaleNotAffected;
                if (shieldRegenDelayActual < 0)
                {
                    Shield += shieldRegenValue;
                    shieldRegenDelayActual = ShieldRegenDelay;
                }
            }
        }

        /// <summary>
        /// Permitir que o shield regenere
        /// </summary>
        public void AllPropellantsFull()
        {
            regen = true;
            // Restarting the delay means the first point arrives a full delay after the last
            // propellant refills.
            shieldRegenDelayActual = ShieldRegenDelay;
        }

        /// <summary>
        /// Impedir que o shield regenere    
        /// </summary>
        public void NewPropellantToRegen()
        {
            // Fired every frame while a propellant is still charging, so regen stays off
            // throughout.
            regen = false;
        }

        /// <summary>
        /// Não faz nada, apenas é exigido pela interface
        /// </summary>
        public void UpdatePropellant(System.Collections.Generic.List<Stats.PlayerSessionPropellant.Propellant> normalPropellants, System.Collections.Generic.List<Stats.PlayerSessionPropellant.Propellant> uniqueChargePropellants)
        {
        }

        public void UpdatePropellant(int id, Stats.PlayerSessionPropellant.Propellant propellant)
        {
        }

        /// <summary>
        /// Tomar dano no shield
        /// </summary>
        /// <returns>True quando o escudo ja estava vazio e nao pode absorver o dano</returns>
        public bool Hit()
        {
            // With the shield already empty, the hit passes through and the value is left alone.
            if (Shield.GetValue() == 0)
                return true;
            
            Shield = new SafeSByte((sbyte)(Shield.GetValue() - 1));
            // Each absorbed hit restarts the regen delay.
            shieldRegenDelayActual = ShieldRegenDelay;                    

            // From a positive shield the decrement ends at zero or above, so a hit the shield
            // absorbs returns false.
            return (Shield.GetValue() < 0);
        }

        /// <summary>
        /// Resetar os valores desse stat
        /// </summary>
        public void Reset()
        {
            // Refills without touching the regen timer or flag.
            Shield = maxShield;
        }

        /// <summary>
        /// Adiciona o listener aos ouvintes do evento, passando o valor atual nesse momento
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener</param>
        public void AddListener(IPlayerSessionStatListener listener)
        {
            listeners.Add(listener);
            Notify();
        }

        /// <summary>
        /// Remove um listener da lista de ouvintes do statList
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener</param>
        public void RemoveListener(IPlayerSessionStatListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Pegar o valor do Shield
        /// </summary>
        /// <returns>SafeSByte</returns>
        public SafeSByte GetValue()
        {
            return Shield;
        }

        /// <summary>
        /// Notificar os listeners que as informacoes mudaram
        /// </summary>
        private void Notify()
        {
            foreach (IPlayerSessionStatListener l in listeners)
            {
                l.Notify(this);
            }
        }

        /// <summary>
        /// Definir se o shield tem que esperar todos os propellants estarem cheios antes de regenerar
        /// </summary>
        /// <param name="wait">Se deseja esperar todos os propellants estarem cheios antes de regenerar</param>
        public void WaitPropellantToRegen(bool wait)
        {
            // Acts only when the setting changes. Turning waiting off enables regen at once and
            // unsubscribes from the propellant stat.
            if (wait != waitForPropellants)
            {
                regen = !wait;
                waitForPropellants = wait;
                if (wait)
                {
                    Player.Instance.Propellant.AddListener(this);
                }
                else
                {
                    Player.Instance.Propellant.RemoveListener(this);
                }
            }
        }

        /// <summary>
        /// Booleano para informar se o Shield precisa esperar os propellants se recarregarem
        /// </summary>
        /// <returns>Booleano</returns>
        public bool NeedWaitPropellantsToRegen()
        {
            return waitForPropellants;
        }

        public bool CanAddMaxShield()
        {
            return MaxShield.GetValue() < LIMIT;
        }

        public bool CanRemoveMaxShield()
        {
            return MaxShield.GetValue() > MIN_LIMIT;
        }
    }
}
