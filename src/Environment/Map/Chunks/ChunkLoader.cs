using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.Chunks
{
	/// <summary>
	/// Builds the level ahead of the ship from the chunk data in Resources, stacking chunks upward from the loader's
	/// own height, and removes the chunks the ship has left behind.
	/// </summary>
	public class ChunkLoader : MonoBehaviour
	{
		public static ChunkLoader Instance;

		/// <summary>
		/// The prefabs of the chunk objects, found by name.
		/// </summary>
		public List<GameObject> Prefabs = new List<GameObject>();

		/// <summary>
		/// Chunks are rendered until they reach this far above the ship.
		/// </summary>
		public float RenderAhead = 40;

		/// <summary>
		/// A chunk is removed once its top is this far below the ship.
		/// </summary>
		public float RemoveBehind = 20;

		/// <summary>
		/// While set, only the chunks without objects are rendered (the tutorial); otherwise only the others.
		/// </summary>
		public bool RenderEmptyChunks;

		private List<Chunk> chunks;
		private Dictionary<string, GameObject> prefabsByName;
		private readonly List<RenderedChunk> renderedChunks = new List<RenderedChunk>();
		private float nextChunkY;

		void Awake()
		{
			Instance = this;
			chunks = Chunk.Read(((TextAsset)Resources.Load("Chunks")).text);
			prefabsByName = Prefabs.ToDictionary(prefab => prefab.name);
			nextChunkY = transform.position.y;
		}

		void Update()
		{
			float shipY = Player.Instance.transform.position.y;

			while (nextChunkY < shipY + RenderAhead)
				Render(NextChunk());

			while (renderedChunks.Count > 0 && renderedChunks[0].gameObject.transform.position.y + renderedChunks[0].chunk.Height < shipY - RemoveBehind)
			{
				Destroy(renderedChunks[0].gameObject);
				renderedChunks.RemoveAt(0);
			}
		}

		private Chunk NextChunk()
		{
			List<Chunk> choices;
			if (RenderEmptyChunks)
			{
				choices = chunks.FindAll(chunk => chunk.Objects.Count == 0);
			}
			else
			{
				GameDifficulty difficulty = RandomDifficultyControl.RandomChunkDifficulty(Player.Instance.EventsCompleted);
				choices = chunks.FindAll(chunk => chunk.Difficulty == difficulty && chunk.Objects.Count > 0);
			}
			return choices[Random.Range(0, choices.Count)];
		}

		private void Render(Chunk chunk)
		{
			GameObject root = new GameObject("Chunk");
			root.transform.SetParent(transform);
			root.transform.position = new Vector3(transform.position.x, nextChunkY);
			nextChunkY += chunk.Height;

			foreach (ChunkObject chunkObj in chunk.Objects)
			{
				GameObject prefab = prefabsByName[chunkObj.Prefab];
				// Pooled kinds (the meteors) come through the pool, which they return to; Awake has run either way.
				GameObject obj = prefab.GetComponent<IPoolableObject>() != null ? ObjectPool.Instance.GetObject(prefab) : Instantiate(prefab);
				obj.transform.SetParent(root.transform);
				obj.transform.localPosition = chunkObj.Position;
				obj.transform.localRotation = Quaternion.Euler(0, 0, chunkObj.Rotation);

				// Before Start, where MachineGun and Bomb read their values.
				foreach (PropertySetter setter in obj.GetComponents<PropertySetter>())
					setter.ApplyCustomProperties(chunkObj);
			}

			renderedChunks.Add(new RenderedChunk(chunk, root, null));
		}
	}
}
