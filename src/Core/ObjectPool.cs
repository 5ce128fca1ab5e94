using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Pools instances per prefab name; two different prefabs sharing a name share a list.
	/// </summary>
	public class ObjectPool : MonoBehaviour 
	{
		public static ObjectPool Instance;

		/// <summary>
		/// Upper bound on idle objects per prefab; returns beyond it are destroyed, and 0 disables
		/// pooling entirely.
		/// </summary>
		public byte MaxPoolSize;
		
		private Dictionary<string, LinkedList<GameObject>> pooledGameObjects = new Dictionary<string, LinkedList<GameObject>>();

		void Awake()
		{
			if(Instance == null)
			{
				Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		void Start()
		{
			StartCoroutine(LogPoolStatus());
		}
		
		private IEnumerator LogPoolStatus()
		{
			// Logs each pool's idle count every 10 seconds while this component is active.
			while(isActiveAndEnabled)
			{
				yield return new WaitForSeconds(10);
				
				foreach(var poolEntry in pooledGameObjects)
				{
					Debug.LogFormat(this, "PoolList of prefab [{0}], contains [{1}] objects.", poolEntry.Key, poolEntry.Value.Count);
				}
			}
		}

		private GameObject NewObject(GameObject prefab)
		{
			GameObject gameObject = Instantiate(prefab);
			gameObject.transform.SetParent(transform);
			// The prefab must carry an IPoolableObject component, or this call fails.
			gameObject.GetComponent<IPoolableObject>().SetPrefab(prefab);
			
			return gameObject;
		}

		public Transform GetObject(Transform prefab)
		{
			return GetObject(prefab.gameObject).transform;
		}
		
		/// <summary>
		/// Reuses the oldest idle instance; a poolable prefab seen for the first time only
		/// registers an empty list and falls through to NewObject.
		/// </summary>
		public GameObject GetObject(GameObject prefab)
		{
			LinkedList<GameObject> poolList = null;
			
			// Caso a coleção já esteja na lista
			if (pooledGameObjects.TryGetValue(prefab.name, out poolList))
			{
				// Obtem o primeiro item da lista
				var first = poolList.First;
				
				if (first != null)
				{
					// Remove o item da lista de espera
					poolList.RemoveFirst();
					
					// Configura transform
					first.Value.SetActive(true);

					return first.Value.gameObject;
				}
			}
			else if (prefab.GetComponent<IPoolableObject>() != null)
			{
				pooledGameObjects.Add(prefab.name, new LinkedList<GameObject>());
			}
			else
			{
				// Se não for poolable, faz o instantiate normal
				Debug.LogWarning("Está chamando ObjectPool.GetObject passando um prefab que não é um IPoolableObject, é recomendável chamar direto GameObject.Instantiate(prefab)");
				// Non-poolable prefabs are never tracked and are instantiated without parenting to
				// the pool.
				return Instantiate(prefab);
			}

			// Se não existir mais items na lista chama uma nova instancia do prefab
			return NewObject(prefab);
		}

		/// <summary>
		/// An object whose prefab was never registered, or whose list is full, is destroyed instead
		/// of kept.
		/// </summary>
		public void DisposeObject(GameObject prefab, GameObject gameObject)
		{
			LinkedList<GameObject> poolList = null;
			
			// Se na lista existir o tipo esperado e estiver abaixo do tamanho máximo
			if (pooledGameObjects.TryGetValue(prefab.name, out poolList) &&
				poolList.Count < this.MaxPoolSize)
			{
				gameObject.SetActive(false);
				gameObject.transform.SetParent(transform);
				poolList.AddLast(gameObject);
			}
			else
			{
				Destroy(gameObject);	
			}
		}
	}
}
