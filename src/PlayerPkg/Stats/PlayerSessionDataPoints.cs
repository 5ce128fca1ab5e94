using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Stats
{
    /// <summary>
    /// Session point total: points collected plus points derived from distance travelled. Listeners
    /// are notified on every change.
    /// </summary>
    public class PlayerSessionDataPoints : IPlayerSessionStat
    {
        /// <summary>
        /// Valor de pontos por metro viajado
        /// </summary>
        public const float DATAPOINTS_PER_UNIT = 0.1f;

        /// <summary>
        /// PlayerMovement para ler a distancia viajada
        /// </summary>
        private PlayerMovement playerMovement;

        /// <summary>
        /// Pontos adquiridos viajando uma certa quilometragem
        /// </summary>
        private SafeUInt traveledDistancePoints = new SafeUInt();

        /// <summary>
        /// Pontos adquiridos conforme o player coleta DataPoints
        /// </summary>
        private SafeUInt dataPoints = new SafeUInt(0);

        /// <summary>
        /// Listeners para notificar no evento de ganho de DataPoint
        /// </summary>
        private System.Collections.Generic.List<IPlayerSessionStatListener> listeners = new System.Collections.Generic.List<IPlayerSessionStatListener>();

        /// <summary>
        /// Construtor da classe PlayerSessionDataPoints
        /// </summary>
        public PlayerSessionDataPoints()
        {
            // Needs Player.Instance with a PlayerMovement at construction, because UpdateStat
            // reads it on every call.
            playerMovement = Player.Instance.GetComponent<PlayerMovement>();
        }

        /// <summary>
        /// Acesso a quantidade de pontos conseguidos nessa sessao
        /// </summary>
        public SafeUInt DataPoints
        {
            get
            {
                // The sum of both sources. The private setter only replaces the collected part.
                return dataPoints + traveledDistancePoints;
            }

            private set
            {
                dataPoints = value;
            }
        }

        /// <summary>
        /// Adiciona pontos ao jogador
        /// </summary>
        /// <param name="points">Quantidade de pontos</param>
        public void AddDataPoints(SafeUInt points)
        {
            dataPoints += points;
            Notify();
        }

        /// <summary>
        /// Retira pontos coletados do jogador, no máximo todos eles
        /// </summary>
        /// <param name="points">Quantidade de pontos</param>
        public void RemoveDataPoints(SafeUInt points)
        {
            // Clamps at zero and only touches collected points, never distance points. Removing
            // exactly the current amount also gives zero.
            dataPoints = points < dataPoints ? dataPoints - points : new SafeUInt();
            Notify();
        }

        /// <summary>
        /// Notificar os listeners passados
        /// </summary>
        private void Notify()
        {
            foreach (IPlayerSessionStatListener l in listeners)
            {
                l.Notify(this);
            }
        }

        /// <summary>
        /// Atualizar a quantidade de DataPoints conseguidos a partir dos metros viajados
        /// </summary>
        public void UpdateStat()
        {
            // Recomputed from the total distance on each call, not accumulated. Example: 1234.5
            // units × 0.1 truncates to 123 points.
            traveledDistancePoints = new SafeUInt((uint)(playerMovement.TraveledDistance.GetValue() * DATAPOINTS_PER_UNIT));
            Notify();
        }

        /// <summary>
        /// Resetar a quntidade de data pontos adquirida pelo player
        /// </summary>
        public void Reset()
        {
            // Does not notify listeners.
            traveledDistancePoints = new SafeUInt();
            dataPoints = new SafeUInt();
        }

        /// <summary>
        /// Adicionar um listener ao evento de ganho de DataPoint
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener que deseja escutar o evento</param>
        public void AddListener(IPlayerSessionStatListener listener)
        {
            listeners.Add(listener);
            // Notifies every listener, so the new one receives the current total at once.
            Notify();
        }

        /// <summary>
        /// Remover um listener de escutar o evento de ganho de DataPoints
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener que nao deseja mais escutar o evento</param>
        public void RemoveListener(IPlayerSessionStatListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Nao suportado essa funcao para esse tipo de stat
        /// </summary>
        /// <returns>SafeSByte</returns>
        public SafeSByte GetValue()
        {
            // Always returns a default value; this stat reports through DataPoints.
            return new SafeSByte();
        }
    }
}
