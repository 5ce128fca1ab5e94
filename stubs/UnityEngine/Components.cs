// Stand-in for the engine's animation, audio, camera and rendering components: data holders with no renderer behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	/// <summary>Animator controller as data: for a trigger or state, the animation events it sends (method, delay)
	/// and the state machine behaviours it calls on entering it. "Entry" is the state entered on enable.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal readonly Dictionary<string, List<KeyValuePair<string, float>>> events = new Dictionary<string, List<KeyValuePair<string, float>>>();
		internal readonly Dictionary<string, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();

		public RuntimeAnimatorController State(string state, string eventMethod = null, float delay = 0f)
		{
			if (!events.ContainsKey(state))
				events[state] = new List<KeyValuePair<string, float>>();
			if (eventMethod != null)
				events[state].Add(new KeyValuePair<string, float>(eventMethod, delay));
			return this;
		}

		public RuntimeAnimatorController State(string state, StateMachineBehaviour behaviour)
		{
			State(state);
			if (!stateBehaviours.ContainsKey(state))
				stateBehaviours[state] = new List<StateMachineBehaviour>();
			stateBehaviours[state].Add(behaviour);
			return this;
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public class Animator : Behaviour
	{
		private static readonly List<Animator> running = new List<Animator>();

		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
		[NonSerialized] private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] private readonly List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();
		[NonSerialized] private string state = "Entry";

		private float Now
		{
			get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time; }
		}

		private void OnEnable()
		{
			Enter("Entry");
		}

		private void OnDisable()
		{
			pending.Clear();
			running.Remove(this);
		}

		private void Enter(string key)
		{
			if (runtimeAnimatorController == null || !runtimeAnimatorController.events.TryGetValue(key, out List<KeyValuePair<string, float>> list))
				return;
			state = key;
			pending.Clear();
			foreach (KeyValuePair<string, float> e in list)
				pending.Add(new KeyValuePair<string, float>(e.Key, Now + e.Value));
			if (pending.Count > 0 && !running.Contains(this))
				running.Add(this);
			if (runtimeAnimatorController.stateBehaviours.TryGetValue(key, out List<StateMachineBehaviour> behaviours))
			{
				foreach (StateMachineBehaviour b in behaviours)
					b.OnStateEnter(this, new AnimatorStateInfo(), 0);
			}
		}

		internal static void Tick()
		{
			foreach (Animator a in running.ToList())
			{
				if (a.destroyed || !a.isActiveAndEnabled)
				{
					running.Remove(a);
					continue;
				}
				foreach (KeyValuePair<string, float> e in a.pending.Where(p => p.Value <= a.Now + 1e-4f).ToList())
				{
					a.pending.Remove(e);
					a.gameObject.SendMessage(e.Key);
				}
				if (a.pending.Count == 0)
					running.Remove(a);
			}
		}

		public void Play(string stateName)
		{
			Enter(stateName);
		}

		public void SetTrigger(string name)
		{
			parameters[name] = true;
			Enter(name);
		}

		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
			Enter(name + "=" + value);
		}

		/// <summary>
		/// The value is only stored: unlike Unity, no state change here ever depends on a float or
		/// integer parameter.
		/// </summary>
		public void SetFloat(string name, float value)
		{
			parameters[name] = value;
		}

		public void SetInteger(string name, int value)
		{
			parameters[name] = value;
		}
	}

	public class AudioClip : Object
	{
		private float seconds;

		public float length
		{
			get { return seconds; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, seconds = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		[NonSerialized] private float playingUntil = -1f;

		public bool isPlaying
		{
			get { return clip != null && Time.realtimeSinceStartup < playingUntil; }
		}

		/// <summary>
		/// Plays no sound, unlike Unity; it only marks the clip as playing for its length in real
		/// time.
		/// </summary>
		public void Play()
		{
			if (clip == null)
				return;
			playingUntil = Time.realtimeSinceStartup + clip.length;
			Debug.Log("Playing " + clip.name + " at volume " + volume);
		}

		public void Stop()
		{
			playingUntil = -1f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				Debug.Log("Sound " + clip.name + " at volume " + volume * volumeScale);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = (float)Screen.width / Screen.height;

		public static Camera main
		{
			get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		private float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		/// <summary>
		/// This assumes an unrotated orthographic camera and keeps position.z, whereas Unity treats
		/// z as a distance in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
		}
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		[NonSerialized] private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		[NonSerialized] private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Color GetColor(string name)
		{
			return colors.TryGetValue(name, out Color c) ? c : Color.white;
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			offsets[name] = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		public string sortingLayerName = "Default";

		/// <summary>
		/// Returns the shared material itself, so an edit reaches every renderer using it; Unity
		/// gives each renderer its own copy on first access.
		/// </summary>
		public Material material
		{
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		/// <summary>
		/// The colors are dropped here, unlike Unity, which applies them to the ends of the line.
		/// </summary>
		public void SetColors(Color start, Color end)
		{
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class ParticleSystem : Behaviour
	{
		public float duration = 1f;
		public bool enableEmission = true;
		[NonSerialized] private float aliveUntil = -1f;

		private void Awake()
		{
			Play();
		}

		public void Play()
		{
			aliveUntil = Time.time + duration;
		}

		/// <summary>
		/// Counts as alive only until duration has passed since Play, whatever its particles,
		/// unlike Unity, which counts live particles.
		/// </summary>
		public bool IsAlive()
		{
			return Time.time < aliveUntil;
		}
	}
}
