using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Environment.Enemies;
using Assets.Scripts.Environment.Map;
using Assets.Scripts.Environment.Map.Chunks;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The level built ahead of the ship from the chunk data, in main_scene reached as the game does (intro_scene,
	/// then Play), and what the chunks' obstacles and enemies do to the ship.
	/// </summary>
	public class ChunkTests : TestBase
	{
		private static ChunkLoader Loader
		{
			get { return ChunkLoader.Instance; }
		}

		private static Player Ship
		{
			get { return Player.Instance; }
		}

		private static void Play(bool tutorialDone = true)
		{
			StartRun(data => data.HasMadeTutorial = tutorialDone, emptyChunks: false);
		}

		private static List<Transform> Chunks()
		{
			return Loader.transform.Cast<Transform>().ToList();
		}

		/// <summary>Moves the ship up, a few units a frame, and calls look after each frame.</summary>
		private static void Climb(float height, Action look = null)
		{
			for (float climbed = 0; climbed < height; climbed += 5f)
			{
				Ship.transform.position += new Vector3(0, 5f);
				Host.RunFrames(1);
				look?.Invoke();
			}
		}

		/// <summary>An object of the loader's prefab list, placed on the ship (a unit ahead, where the pulls stay finite).</summary>
		private static GameObject OnShip(string prefab)
		{
			GameObject obj = UnityEngine.Object.Instantiate(Loader.Prefabs.First(p => p.name == prefab));
			obj.transform.position = Ship.transform.position + Vector3.up;
			return obj;
		}

		[Fact]
		public void ClimbingRendersTheNextChunksAndFreesTheOldOnes()
		{
			Play();
			Climb(10f);
			GameObject first = Chunks()[0].gameObject;
			Assert.NotEmpty(first.transform.Cast<Transform>());

			Climb(200f);

			Assert.True(first == null);
			Assert.InRange(Chunks().Count, 2, 5);
			Assert.Contains(Chunks(), chunk => chunk.position.y > Ship.transform.position.y + Loader.RenderAhead - 30f);
			Assert.All(Chunks(), chunk => Assert.NotEmpty(chunk.Cast<Transform>()));
		}

		[Fact]
		public void AChunksPropertiesReachItsObjects()
		{
			// On a device whose decimal separator is a comma; the level data's decimals have a dot.
			CultureInfo machine = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
			try
			{
				ReadProperties();
			}
			finally
			{
				CultureInfo.CurrentCulture = machine;
			}
		}

		private static void ReadProperties()
		{
			Play();
			Ship.EventsCompleted = 9;
			List<ChunkObject> data = Chunk.Read(((TextAsset)Resources.Load("Chunks")).text).SelectMany(chunk => chunk.Objects).ToList();
			Func<string, string[], HashSet<string>> values = (prefab, keys) => new HashSet<string>(data.Where(o => o.Prefab == prefab)
				.Select(o => string.Join("/", keys.Select(key => float.Parse(o.GetProperty(key), CultureInfo.InvariantCulture).ToString()))));
			HashSet<Component> seen = new HashSet<Component>();
			List<string> guns = new List<string>(), bombs = new List<string>(), boosters = new List<string>();

			// Read in the frame each object was rendered, before its Start.
			Climb(600f, () =>
			{
				foreach (MachineGun gun in Loader.GetComponentsInChildren<MachineGun>().Where(seen.Add))
					guns.Add(gun.NumberSeeds + "/" + gun.RotationSpeed + "/" + gun.LaunchMissileDelay);
				foreach (Bomb bomb in Loader.GetComponentsInChildren<Bomb>().Where(seen.Add))
					bombs.Add(bomb.timeToExplode.ToString());
				foreach (Booster booster in Loader.GetComponentsInChildren<Booster>().Where(seen.Add))
					boosters.Add(booster.BoostForce.ToString());
			});

			Assert.All(data, o => Assert.Contains(Loader.Prefabs, p => p.name == o.Prefab));
			Assert.NotEmpty(guns);
			Assert.Subset(values("MachineGun", new[] { "numberSeeds", "rotationSpeed", "fireMissileDelay" }), new HashSet<string>(guns));
			Assert.NotEmpty(bombs);
			Assert.Subset(values("Bomb", new[] { "timeToExplode" }), new HashSet<string>(bombs));
			Assert.NotEmpty(boosters);
			Assert.Subset(values("Booster", new[] { "boostForce" }), new HashSet<string>(boosters));
		}

		[Fact]
		public void TheTutorialRendersOnlyEmptyChunks()
		{
			Play(tutorialDone: false);

			Climb(60f);

			Assert.NotEmpty(Chunks());
			Assert.All(Chunks(), chunk => Assert.Empty(chunk.Cast<Transform>()));
		}

		[Fact]
		public void HitsOfObstaclesAndEnemiesTakeTheShieldThenTheHealth()
		{
			Play();
			int shield = Ship.Shield.Shield.GetValue(), health = Ship.Health.Health.GetValue();
			Assert.True(shield > 0);

			for (int i = 0; i < shield; i++)
			{
				UnityEngine.Object.Destroy(OnShip("Meteor"), 0.1f);
				Host.RunSeconds(0.6f);
			}
			Assert.Equal(0, Ship.Shield.Shield.GetValue());
			Assert.Equal(health, Ship.Health.Health.GetValue());

			OnShip("EnemyShip");
			Host.RunFrames(2);
			Assert.Equal(health - 1, Ship.Health.Health.GetValue());
		}

		[Fact]
		public void ABombFarFromTheShipIsNotHeard()
		{
			Play();
			int start = Host.Log.Count;

			OnShip("Bomb").transform.position += new Vector3(40f, 0);
			Host.RunSeconds(6f);

			Assert.Contains("Sound BombExplode at volume 0", Host.Log.Skip(start));
		}

		[Fact]
		public void ADarkHoleEndsTheRun()
		{
			Play();

			OnShip("DarkHole");
			Host.RunFrames(2);

			// The level's end offers the paid revive first.
			Assert.Contains(LangProvider.GetText("L0410"), Host.Texts());
		}
	}
}
