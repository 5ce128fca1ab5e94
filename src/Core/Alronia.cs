/*
 * Holds one shared static float, timeScaleNotAffected, which starts at 1 and can be read or
 * changed from anywhere.
 */
using Assets.Scripts.GUI;
using Assets.Scripts;
using Assets.Scripts.PlayerPkg;
using Assets.Scripts.Utils;
using UnityEngine.Events;
using UnityEngine;
using Amazon.DynamoDBv2.DataModel;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Alronia.
	/// Contants :0
	/// </summary>
	public class Alronia
	{
		public static float timeScaleNotAffected = 1f;
	}
}
