using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.FX;
using Assets.Scripts.GUI;
using Assets.Scripts.GUI.DeathMenu;
using Assets.Scripts.PlayerPkg;
using UnityEngine;

namespace Assets.Scripts.Environment.Map
{
	/// <summary>
	/// Runs a level of main_scene: starts it with the player's data, shows a random event at every
	/// EventDistance travelled, ends it at the ship's death and leaves it back to the menu.
	/// </summary>
	public class LevelManager : MonoBehaviour
	{
		/// <summary>
		/// A start or end handler; answering false stops the handlers after it (an end handler
		/// that answers false holds the level, e.g. to revive the ship).
		/// </summary>
		public delegate bool LevelHandler();

		public static LevelManager Instance;

		/// <summary>
		/// Distance travelled between two random events.
		/// </summary>
		public float EventDistance = 250f;
		public AudioClip DefeatMusic;

		public LevelState State { get; private set; }

		/// <summary>
		/// While set, the distance passes without events (tutorial, insane ticket).
		/// </summary>
		public bool IgnoreEvents { get; set; }

		private readonly List<ILevelStateListener> stateListeners = new List<ILevelStateListener>();
		private readonly HandlerList startHandlers = new HandlerList();
		private readonly HandlerList endHandlers = new HandlerList();
		private float nextEventDistance;
		private bool leaving;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}
			nextEventDistance = EventDistance;
		}

		public void SetState(LevelState state)
		{
			LevelState oldState = State;
			State = state;
			foreach (ILevelStateListener listener in stateListeners.ToList())
			{
				listener.OnLevelStateChange(oldState, state);
			}
		}

		public void AddStateListener(ILevelStateListener listener)
		{
			if (!stateListeners.Contains(listener))
				stateListeners.Add(listener);
		}

		public void RemoveStateListener(ILevelStateListener listener)
		{
			stateListeners.Remove(listener);
		}

		/// <param name="runLast">Runs after the handlers added without it.</param>
		public void AddLevelStartHandler(LevelHandler handler, bool runLast = false)
		{
			startHandlers.Add(handler, runLast);
		}

		public void RemoveLevelStartHandler(LevelHandler handler)
		{
			startHandlers.Remove(handler);
		}

		/// <param name="runLast">Runs after the handlers added without it.</param>
		public void AddLevelEndHandler(LevelHandler handler, bool runLast = false)
		{
			endHandlers.Add(handler, runLast);
		}

		public void RemoveLevelEndHandler(LevelHandler handler)
		{
			endHandlers.Remove(handler);
		}

		/// <summary>
		/// Called by GameManager once main_scene is loaded. The start handlers may put the level in
		/// another state (tutorial, forward run); otherwise it runs.
		/// </summary>
		public void StartManager()
		{
			SetState(LevelState.STARTING);
			Player.Instance.LoadData();
			BackgroundControl.Instance.Reset();
			MusicManager.Instance.LoopMusics();

			startHandlers.Run();
			if (State == LevelState.STARTING)
				SetState(LevelState.RUNNING);
		}

		/// <summary>
		/// The ship died: the end handlers may hold the level; otherwise the run is recorded and
		/// the death menu shows.
		/// </summary>
		public void LevelEnd()
		{
			if (!endHandlers.Run())
				return;

			SetState(LevelState.DEAD);
			Player.Instance.SaveData();
			Player.Instance.ResetEquippedSupplies();
			DeathMenu.Instance.Show();
			MusicManager.Instance.PlayEspecificMusic(DefeatMusic);
		}

		/// <summary>
		/// Back to the menu; a second call while leaving does nothing. Time runs again first, as a
		/// pause, the death menu or the tutorial may have stopped it.
		/// </summary>
		public void ExitLevel()
		{
			if (Leave())
				GameManager.Instance.StopPlay();
		}

		public void ExitLevelToHangar()
		{
			if (Leave())
				GameManager.Instance.StopPlayToHangar();
		}

		private bool Leave()
		{
			if (leaving)
				return false;
			leaving = true;
			Time.timeScale = 1f;
			return true;
		}

		void FixedUpdate()
		{
			float traveled = Player.Instance.GetComponent<PlayerMovement>().TraveledDistance.GetValue();
			if (IgnoreEvents)
			{
				// The distance passes without events: the next one is a whole interval after they resume.
				nextEventDistance = traveled + EventDistance;
				return;
			}
			if (State != LevelState.RUNNING || traveled < nextEventDistance)
				return;

			nextEventDistance += EventDistance;
			SetState(LevelState.SHOWING_EVENT);
			EventGUI.Instance.Show(EventManager.Instance.GetRandomEvent(), OnEventComplete);
		}

		private void OnEventComplete(Environment.Event.EventOption option)
		{
			Player.Instance.ApplyEventChanges(option.effects);
			Player.Instance.EventsCompleted++;
			Player.Instance.PlayAnimation(PlayerAnimation.SHIP_UPDATE);
			SetState(LevelState.RUNNING);
		}

		/// <summary>
		/// Handlers in the order added, those added to run last after the others.
		/// </summary>
		private class HandlerList
		{
			private readonly List<LevelHandler> first = new List<LevelHandler>();
			private readonly List<LevelHandler> last = new List<LevelHandler>();

			public void Add(LevelHandler handler, bool runLast)
			{
				(runLast ? last : first).Add(handler);
			}

			public void Remove(LevelHandler handler)
			{
				first.Remove(handler);
				last.Remove(handler);
			}

			/// <summary>
			/// Runs the handlers until one answers false; true when none did.
			/// </summary>
			public bool Run()
			{
				foreach (LevelHandler handler in first.Concat(last).ToList())
				{
					if (!handler())
						return false;
				}
				return true;
			}
		}
	}
}
