using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Environment.Map.PowerUps
{
	/// <summary>
	/// Pulls the data points within Radius toward itself until it is deactivated. It rides on the ship
	/// (attractor power-up, Insane Ticket supply), so the pulled points end up collected by the ship.
	/// </summary>
	public class DataPointAttractor : MonoBehaviour
	{
		public float Radius = 5f;

		/// <summary>
		/// Units per second a pulled data point moves toward the attractor.
		/// </summary>
		public float Speed = 50f;

		private void Update()
		{
			foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, Radius))
			{
				if (c.gameObject.tag == TagsNames.DATA_POINT)
				{
					Vector2 position = c.transform.position;
					c.transform.position = Vector2.Lerp(position, transform.position, Speed * Time.deltaTime / Vector2.Distance(position, transform.position));
				}
			}
		}

		public void Desactive()
		{
			Destroy(gameObject);
		}
	}
}
