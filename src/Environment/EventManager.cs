/*
 * Keeps one persistent instance that hands out events in random order without repeats. Each draw
 * removes an event from a pool, and an empty pool is refilled from the events array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Environment {
    public class EventManager : MonoBehaviour {

        public static EventManager Instance;

        public Event[] events;

        LinkedList<Event> eventsToHappen = new LinkedList<Event>();

        void Awake() {
            // The first instance becomes Instance. Later ones destroy their own GameObject.
            if (Instance == null) {
                Instance = this;
            } else {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(this);
        }

        void Start() {
            QueueAllEvents();
        }

        void QueueAllEvents() {
            for (int i = 0; i < events.Length; i++) {
                // AddFirst stores the events in reverse order. Draws are random, so the order has
                // no effect.
                eventsToHappen.AddFirst(events[i]);
            }
        }

        public Event GetRandomEvent() {
            if (eventsToHappen.Count == 0) {
                QueueAllEvents();
            }

            // The list is walked node by node to the chosen position, which relies on events
            // holding at least one entry. For example, with 3 events, three calls return each once
            // and the fourth refills the pool.
            int position = Random.Range(0, eventsToHappen.Count);

            var node = eventsToHappen.First;
            for (int i = 0; i < position; i++) {
                node = node.Next;
            }

            eventsToHappen.Remove(node);

            return node.Value;
        }
    }
}
