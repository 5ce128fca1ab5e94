/*
 * Remembers the prefab an object came from, so Dispose can return it to the shared ObjectPool.
 */
using UnityEngine;

namespace Assets.Scripts.Core
{
	public class PoolableObject : MonoBehaviour, IPoolableObject 
	{
		private GameObject prefab;
		
		public void SetPrefab(GameObject prefab)
		{
			this.prefab = prefab;
		}

		public void Dispose()
		{
			ObjectPool.Instance.DisposeObject (prefab, gameObject);
		}
	}
}
