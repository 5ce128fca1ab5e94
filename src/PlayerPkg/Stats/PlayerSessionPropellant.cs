using Assets.Scripts.Core;
using Assets.Scripts.Security;
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Stats
{
    /// <summary>
    /// Jet charges: 1..6 normal propellants that recharge, plus single-use unique ones filling the
    /// remaining slots, up to 6 in total. Propellants that are charging wait in a FIFO queue.
    /// </summary>
    public class PlayerSessionPropellant : IPlayerSessionStat
    {
        /// <summary>
        /// Quantidade máxima que pode existir de propulsores
        /// </summary>
        private const byte MAX_QUANTITY = 6;

        /// <summary>
        /// Quantidade minima que pode existir de propulsores
        /// </summary>
        private const byte MIN_QUANTITY = 1;

        /// <summary>
        /// Velocidade em que o propulsor recarrega por segundo
        /// </summary>
        private const float PROPELLANT_REGEN = 33;

        /// <summary>
        /// Each RegenRate step above 1 adds 15% of the base rate.
        /// </summary>
        private const float PROPELLANT_REGEN_RATE_PERCENT = 0.15f;

        /// <summary>
        /// Objeto interno que armazena cada propulsor
        /// </summary>
        public class Propellant
        {
            /// <summary>
            /// Boolean para dizer que o propulsor eh de uma carga unica
            /// (Normalmente do FreeUsage do PowerUp)
            /// </summary>
            public bool UniqueCharge = false;

            /// <summary>
            /// A carga desse propulsor de 0f (Vazio) a 100f (Cheio)
            /// </summary>
            public float Charge = 100f;
        }

        /// <summary>
        /// While freeToUse is set, UsePropellant spends nothing. UpdateStat counts freeUsageTime
        /// down to clear it.
        /// </summary>
        private float freeUsageTime = 0f;
        private bool freeToUse;

        /// <summary>
        /// Propulsores que têm a quantidade de carga padronizada, de {MIN_QUANTITY} a {MAX_QUANTITY}
        /// </summary>
        private System.Collections.Generic.List<Propellant> normalChargePropellantList = new System.Collections.Generic.List<Propellant>();

        /// <summary>
        /// Propulsores que são de apenas uma carga, e serão adicionados de {0} a {MAX_QUANTITY - MIN_QUANTITY}
        /// </summary>
        private System.Collections.Generic.List<Propellant> uniqueChargePropellantList = new System.Collections.Generic.List<Propellant>();

        /// <summary>
        /// Propulsores a serem recarregados são adicionados aqui e esperam sua vez na lista ate terem carga maxima
        /// </summary>
        private System.Collections.Generic.LinkedList<Propellant> propellantsToRegen = new System.Collections.Generic.LinkedList<Propellant>();

        /// <summary>
        /// Listeners para notificar no evento de alterar os valores dessa stat
        /// </summary>
        private System.Collections.Generic.List<IPlayerSessionPropellantListener> listeners = new System.Collections.Generic.List<IPlayerSessionPropellantListener>();

        /// <summary>
        /// A value of 1 matches the base rate PropellantRegen starts with. Assigning through
        /// RegenRate recomputes the rate; assigning this field directly does not.
        /// </summary>
        public SafeByte regenRate = new SafeByte(1);

        /// <summary>
        /// Starts with no normal propellants, so MaxPropelant must be set to get any.
        /// </summary>
        public PlayerSessionPropellant()
        {
            NotifyUpdatePropellant();
            PropellantRegen = PROPELLANT_REGEN;
        }

        public float PropellantRegen { get; set; }

        public int MaxPropelant
        {
            get { return normalChargePropellantList.Count; }
            
            // AddNewPropellant stops at 6 and RemovePropellant at 1, so Count can end up different
            // from the value assigned. Listeners get one list update per batch.
            set
            {                
                int added = value - normalChargePropellantList.Count;
                if (added > 0)
                {
                    for (int i = 0; i < added; i++)
                        AddNewPropellant();
                    NotifyUpdatePropellant();
                }
                else if (added < 0)
                {
                    for (int i = 0; i > added; i--)
                        RemovePropellant();
                    NotifyUpdatePropellant();
                }                
            }
        }
        
        public SafeByte RegenRate {
            get { return regenRate; }
            set {
                regenRate = value;                
                // Example: rate 3 gives 33 + 2 × 0.15 × 33 = 42.9 charge per second, and rate 1
                // gives the base 33.
                PropellantRegen = PROPELLANT_REGEN + ((regenRate.GetValue() - 1) * PROPELLANT_REGEN_RATE_PERCENT * PROPELLANT_REGEN);
            }
        }

        /// <summary>
        /// Atualizar a quantidade de propulsores
        /// </summary>
        /// <remarks>
        /// Como os propulsores entram como última opção de regeneração, a regeneração será feita no final
        /// apenas para o primeiro propulsor da lista
        /// </remarks>
        public void UpdateStat()
        {
            // The count is taken first because unfinished propellants are re-appended inside the
            // loop. Each queued propellant is processed once per frame, so all of them charge in
            // parallel.
            var propellantsAmmount = (byte) propellantsToRegen.Count;
            for (byte i = 0; i < propellantsAmmount; i++)
            {
                var propellant = propellantsToRegen.First.Value;
                propellantsToRegen.RemoveFirst();
                if (propellant.Charge < 100f)
                {
                    // MoveTowards from 0 caps a single frame's gain at 100. Example: 33 per second
                    // over a 0.02 s frame adds 0.66, further scaled by
                    // Alronia.timeScaleNotAffected.
                    propellant.Charge += Mathf.MoveTowards(0, 100f, Time.deltaTime * PropellantRegen * Alronia.timeScaleNotAffected);
                    if (propellant.Charge < 100f)
                    {
                        // Re-queueing also fires NewPropellantToRegen, so listeners hear it every
                        // frame while any propellant is still charging.
                        AddPropellantToRegen(propellant);
                    }
                    else if (propellant.Charge >= 100f)
                    {
                        // Clamped to exactly 100 so the == 100 checks in GetPropellant and
                        // UsePropellant succeed.
                        propellant.Charge = 100f;
                        if (IsAllFull())
                        {
                            NotifyAllPropellantsFull();
                        }
                    }
                    // The id is the propellant's index in the normal list.
                    NotifyUpdatePropellant((byte)normalChargePropellantList.IndexOf(propellant), propellant);
                }
            }

            if (freeUsageTime > 0)
            {
                // Uses plain Time.deltaTime, unlike the charge rate above.
                freeUsageTime -= Time.deltaTime;
                if (freeUsageTime <= 0)
                    freeToUse = false;
            }
        }

        /// <summary>
        /// Pega o primeiro propulsor com carga
        /// </summary>
        /// <remarks>
        /// É necessário primeiro checar se o objeto retornado não é nulo para não dar OutOfBounds
        /// </remarks>
        /// <returns>Propellant</returns>
        public Propellant GetPropellant()
        {
            //Primeiro checa nos propelents de carga normal
            for (sbyte i = 0; i < normalChargePropellantList.Count; i++)
            {
                // Only fully charged propellants qualify. Normal ones are preferred, and unique
                // ones are handed out last.
                if (normalChargePropellantList[i].Charge == 100)
                {
                    return normalChargePropellantList[i];
                }
            }
            //Depois nos propelents de carga unica
            for (sbyte i = 0; i < uniqueChargePropellantList.Count; i++)
            {
                if (uniqueChargePropellantList[i].Charge == 100)
                {
                    return uniqueChargePropellantList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Usar o propulsor passado
        /// </summary>
        /// <param name="propellant">Propellant a ser usado</param>
        /// <param name="force">Força a ser subtraída na quantidade de carga do Propellant</param>
        public void UsePropellant(Propellant propellant, float force)
        {
            // Free usage skips both the charge cost and the full-charge check below.
            if (freeToUse) return;

            // Only full propellants may be used, so callers should pass one obtained from
            // GetPropellant.
            if (propellant.Charge == 100)
            {
                if (propellant.UniqueCharge)
                {
                    // Unique propellants are never partially spent and all sit at 100, so removing
                    // the last one is equivalent to removing the one passed. Force is ignored for
                    // them.
                    RemoveUniqueChargePropellant();
                    NotifyUpdatePropellant();
                }
                else
                {
                    // Charge floors at 0, and the propellant joins the back of the regen queue.
                    propellant.Charge -= force;
                    if (propellant.Charge < 0)
                    {
                        propellant.Charge = 0;
                    }
                    AddPropellantToRegen(propellant);
                }
            }
            else
            {
                throw new UnityEngine.UnityException("Tentou usar o propulsor que possuí " + propellant.Charge + " de força.");
            }
        }

        /// <summary>
        /// Informar se todos os propelents estao cheios
        /// </summary>
        /// <returns>Se todos os propelents estao cheios</returns>
        public bool IsAllFull()
        {
            // True when nothing is charging. Unique propellants never enter the queue.
            return propellantsToRegen.Count == 0;
        }

        /// <summary>
        /// Adicionar uma quantidade unica de carga
        /// </summary>
        public void AddUniqueChargePropellant()
        {
            AddUniqueChargePropellant(1);
        }

        /// <summary>
        /// Adicionar uma quantidade unica de carga
        /// </summary>
        public void AddUniqueChargePropellant(byte quantity)
        {
            // Stops at 6 in total and notifies once either way. A quantity of 0 still notifies.
            for (int i = 0; i < quantity; i++)
            {
                if (normalChargePropellantList.Count + uniqueChargePropellantList.Count >= MAX_QUANTITY)
                {
                    NotifyUpdatePropellant();
                    return;
                }
                else
                {
                    Propellant propellant = new Propellant();
                    propellant.UniqueCharge = true;
                    uniqueChargePropellantList.Add(propellant);
                }
            }
            NotifyUpdatePropellant();
        }

        /// <summary>
        /// Remover o ultimo propulsor da lista de propulsores unicos
        /// </summary>
        private void RemoveUniqueChargePropellant()
        {
            uniqueChargePropellantList.RemoveAt(uniqueChargePropellantList.Count - 1);
        }

        /// <summary>
        /// Adiciona um propulsor no array principal
        /// </summary>
        /// <remarks>
        /// Caso a quantidade de propulsores normais for maxima, e todos os unicos também, não da para add mais propulsores
        /// Caso a quantidade de propulsores normais for maxima, e exista propulsores unicos, removê-los para dar lugar ao propulsor normal
        /// </remarks>
        private void AddNewPropellant()
        {
            //Nao pode mais add propulsores normais
            if (normalChargePropellantList.Count == MAX_QUANTITY)
            {
                return;
            }
            //Caso atingiu o maximo de propulsores, remover propulsores unicos para dar lugar
            if (normalChargePropellantList.Count + uniqueChargePropellantList.Count == MAX_QUANTITY)
            {
                // Normal propellants take priority: when all 6 slots are in use, the last unique
                // one is evicted to make room.
                RemoveUniqueChargePropellant();
            }

            normalChargePropellantList.Add(new Propellant());
        }

        /// <summary>
        /// Remove o ultimo propulsor da lista principal
        /// </summary>
        private void RemovePropellant()
        {
            //Nao pode tirar mais propulsores
            if (normalChargePropellantList.Count <= MIN_QUANTITY)
            {
                return;
            }

            byte lastPoisition = (byte)(normalChargePropellantList.Count - 1);
            Propellant propellant = normalChargePropellantList[lastPoisition];
            normalChargePropellantList.RemoveAt(lastPoisition);
            // A propellant that was charging must also leave the queue, which fires
            // AllPropellantsFull if it was the last one.
            if (propellantsToRegen.Contains(propellant))
            {
                RemovePropellantToRegen(propellant);
            }
        }

        /// <summary>
        /// Adicionar um propulsor à lista de propulsores para serem regenerados sua carga
        /// </summary>
        private void AddPropellantToRegen(Propellant propellant)
        {
            propellantsToRegen.AddLast(propellant);
            NotifyNewPropellantToRegen();
        }

        /// <summary>
        /// Remover um propulsor à lista de propulsores para serem regenerados sua carga, pois ele esta no máximo
        /// </summary>
        private void RemovePropellantToRegen(Propellant propellant)
        {
            propellantsToRegen.Remove(propellant);
            if (IsAllFull())
            {
                NotifyAllPropellantsFull();
            }
        }

        /// <summary>
        /// Resetar todos os valores da stat
        /// </summary>
        public void Reset()
        {
            // Refills every charging propellant. Unique propellants and free usage are left as
            // they are.
            ResetPropellant(propellantsToRegen.Count);
        }

        /// <summary>
        /// Adicionar um listener ao evento de alterar os valores passados
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener</param>
        public void AddListener(IPlayerSessionStatListener listener)
        {
            // Only propellant listeners are accepted; any other listener throws. The stat-typed
            // RemoveListener does nothing, so removal has to go through the typed overload.
            if (listener is IPlayerSessionPropellantListener)
            {
                AddListener(listener as IPlayerSessionPropellantListener);
            }
            else
            {
                throw new UnityEngine.UnityException("Tentou adicionar um listener no PlayerSessionPropellant que não é um IPlayerSessionPropellantListener");
            }
        }

        /// <summary>
        /// Remover o listener passado da lista de ouvintes do IPlayerSessionPropellantListener
        /// </summary>
        /// <param name="listener">IPlayerSessionStatListener</param>
        public void RemoveListener(IPlayerSessionStatListener listener)
        {
            //Não existe RemoveListener para esse caso pois não é necessário
        }

        /// <summary>
        /// Pegar o valor de SafeSByte do Propellant
        /// </summary>
        /// <returns>SafeSByte</returns>
        public SafeSByte GetValue()
        {
            return new SafeSByte();
        }

        /// <summary>
        /// Reseta a carga dos {quantity} primeiros propellants
        /// </summary>
        /// <param name="quantity">Quantidade de propellants que receberão carga máxima</param>
        public void ResetPropellant(int quantity)
        {
            // The quantity is clamped to the queue length, and refilling starts from the oldest
            // queued propellant.
            if (quantity > propellantsToRegen.Count)
            {
                quantity = propellantsToRegen.Count;
            }

            for (byte i = 0; i < quantity; i++)
            {
                Propellant propellant = propellantsToRegen.First.Value;
                propellantsToRegen.RemoveFirst();
                propellant.Charge = 100f;
                NotifyUpdatePropellant((byte)normalChargePropellantList.IndexOf(propellant), propellant);
            }

            // Fires even when the queue was already empty, for example Reset with nothing
            // charging.
            if (IsAllFull())
            {
                NotifyAllPropellantsFull();
            }
        }

        public void SetFreeToUse(float time)
        {
            freeToUse = true;
            // Overwrites any remaining free time rather than adding to it.
            freeUsageTime = time;
        }
                
        /// <summary>
        /// Adicionar o listener do IPlayerSessionPropellantListener
        /// </summary>
        /// <param name="listener">IPlayerSessionPropellantListener</param>
        public void AddListener(IPlayerSessionPropellantListener listener)
        {
            listeners.Add(listener);
            // Only the list update is sent, not AllPropellantsFull, so a new listener does not
            // learn whether anything is charging.
            NotifyUpdatePropellant();
        }

        /// <summary>
        /// Remover o listener do IPlayerSessionPropellantListener
        /// </summary>
        /// <param name="listener">IPlayerSessionPropellantListener</param>
        public void RemoveListener(IPlayerSessionPropellantListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Notificar o evento de atualizar a quantidade de propulsores aos listeners
        /// </summary>
        private void NotifyUpdatePropellant()
        {
            foreach (IPlayerSessionPropellantListener l in listeners)
            {
                l.UpdatePropellant(normalChargePropellantList, uniqueChargePropellantList);
            }
        }

        /// <summary>
        /// Notificar o evento de atualizar a quantidade de propulsores aos listeners
        /// </summary>
        private void NotifyUpdatePropellant(int id, Propellant propellant)
        {
            foreach (IPlayerSessionPropellantListener l in listeners)
            {
                l.UpdatePropellant(id, propellant);
            }
        }

        /// <summary>
        /// Notificar o evento de atualizar que não existem mais propulsores para serem regenerados
        /// </summary>
        private void NotifyAllPropellantsFull()
        {
            foreach (IPlayerSessionPropellantListener l in listeners)
            {
                l.AllPropellantsFull();
            }
        }

        /// <summary>
        /// Notificar o evento de atualizar que existem propulsores para serem recarregados
        /// </summary>
        private void NotifyNewPropellantToRegen()
        {
            foreach (IPlayerSessionPropellantListener l in listeners)
            {
                l.NewPropellantToRegen();
            }
        }

        /// <summary>
        /// Counts only normal propellants; unique ones do not affect these limits.
        /// </summary>
        public bool CanAddMaxPropellant()
        {
            return MaxPropelant < MAX_QUANTITY;
        }

        public bool CanRemoveMaxPropellant()
        {
            return MaxPropelant > MIN_QUANTITY;
        }
    }
}
