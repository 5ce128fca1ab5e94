/*
 * Pairs a Chunk with its rendered GameObject and a second-layer GameObject; being a struct, copies
 * are separate values that refer to the same objects.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.Map {
    public struct RenderedChunk {

        public Chunk chunk;
        public GameObject gameObject;
        public GameObject secondLayer;

        public RenderedChunk(Chunk chunk, GameObject gameObject, GameObject secondLayer) {
            this.chunk = chunk;
            this.gameObject = gameObject;
            this.secondLayer = secondLayer;
        }
    }

}
