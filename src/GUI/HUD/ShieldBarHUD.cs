/*
 * Bar view of the shield stat. It is shown only when the SHIP_MINIHUD preference is on, and BarHud
 * redraws the bars on each shield notification.
 */
using Assets.Scripts.Core;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.GUI.HUD
{
	public class ShieldBarHUD : BarHud
	{
		// Use this for initialization
		void Start()
		{
			gameObject.SetActive(GamePreferences.SHIP_MINIHUD.GetValue());
			Player.Instance.Shield.AddListener(this);
		}

		void OnDestroy()
		{
			Player.Instance.Shield.RemoveListener(this);
		}
	}
}
