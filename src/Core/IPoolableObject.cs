/*
 * Contract for pooled objects: each can be given its source prefab and can be disposed.
 */
using UnityEngine;

namespace Assets.Scripts.Core {
    public interface IPoolableObject {
        void SetPrefab(GameObject prefab);

        void Dispose();
    }
}
