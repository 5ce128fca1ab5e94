using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Stats
{
    /// <summary>
    /// Tracks current and maximum hearts. The maximum is clamped to 1..7, and it starts at 6 with
    /// full health.
    /// </summary>
    public class PlayerSessionHealth : IPlayerSessionStat
    {
        /// <summary>
        /// Máximo de coração (Vida) que podem ser adquiridos
        /// </summary>
        private const sbyte LIMIT = 7;

        /// <summary>
        /// Mínimo de coração (Vida) que podem ser retirados do jogador
        /// </summary>
        private const sbyte MIN_LIMIT = 1;

        /// <summary>
        /// Vida atual do jogador
        /// </summary>
        private SafeSByte health = new SafeSByte(6);

        /// <summary>
        /// Vida máxima do jogador
        /// </summary>
        private SafeSByte maxHealth = new SafeSByte(LIMIT - 1);

        /// <summary>
        /// Listeners para notificar no evento de alterar os valores dessa stat
        /// </summary>
        private System.Collections.Generic.List<IPlayerSessionStatListener> listeners = new System.Collections.Generic.List<IPlayerSessionStatListener>();

        public PlayerSessionHealth()
        {
        }

        /// <summary>
        /// Acesso a vida máxima do jogador
        /// </summary>
        public SafeSByte MaxHealth
        {
            get
            {
                return maxHealth;
            }

            set
            {
                // Out-of-range values are clamped rather than rejected.
                if (value.GetValue() > LIMIT)
                {
                    value = new SafeSByte(LIMIT);
                }
                else if (value.GetValue() < MIN_LIMIT)
                {
                    value = new SafeSByte(MIN_LIMIT);
                }

                maxHealth = value;
                // Lowering the maximum pulls health down with it, but raising it does not raise
                // health.
                if (maxHealth < Health)
                    Health = maxHealth;
            }
        }
        /// <summary>
        /// Acesso a vida atual do jogador
        /// </summary>
        public SafeSByte Health
        {
            get
            {
                return health;
            }

            // Assigns first, then caps at the maximum. There is no lower bound here; Hit keeps
            // health from going below zero. Listeners are notified on every set, even when the
            // value is unchanged.
            set
            {
                //Check limit
                if ((health = value) > maxHealth)
                {
                    health = maxHealth;
                }
                Notify();
            }
        }

        /// <summary>
        /// Funcao para quando o jogador tomar dano
        /// </summary>
        /// <returns>True quando morreu</returns>        
        public bool Hit()
        {
            // Health already at zero counts as dead, and the value is left unchanged.
            if (Health.GetValue() == 0)
                return true;

            Health = new SafeSByte((sbyte)(Health.GetValue() - 1));

            // Example: from 1 the decrement reaches 0 and returns true; from 2 it returns false.
            return (Health.GetValue() == 0);
        }

        /// <summary>
        /// Resetar os valores desse stat
        /// </summary>
        public void Reset()
        {
            // Refills to the maximum through the setter, so listeners are notified.
            Health = maxHealth;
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
        /// Pegar o valor do Health
        /// </summary>
        /// <returns>SafeSByte</returns>
        public SafeSByte GetValue()
        {
            return Health;
        }

        /// <summary>
        /// Não faz nada, apenas é exigido pela interface
        /// </summary>
        public void UpdateStat()
        {
        }

        /// <summary>
        /// Both checks use the same 1..7 limits that the MaxHealth setter enforces.
        /// </summary>
        public bool CanAddMaxHealth()
        {
            return MaxHealth.GetValue() < LIMIT;
        }

        public bool CanRemoveMaxHealth()
        {
            return MaxHealth.GetValue() > MIN_LIMIT;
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
    }
}
