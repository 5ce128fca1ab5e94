using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.GUI.HUD
{
	/// <summary>
	/// This class is based on BarHud in order to handle with Health Bar Hud.
	/// </summary>
	public class HealthBarHUD : BarHud
	{
		/// <summary>
		/// This MonoBehaviour method is called on first scene frame.
		/// </summary>
		void Start()
		{
			// Hidden unless the mini HUD preference is on; the listener is registered either way.
			gameObject.SetActive(GamePreferences.SHIP_MINIHUD.GetValue());
			Player.Instance.Health.AddListener(this);
		}

		/// <summary>
		/// This MonoBehaviour method is called when destroying this instance.
		/// </summary>
		void OnDestroy()
		{
			Player.Instance.Health.RemoveListener(this);
		}
	}
}
