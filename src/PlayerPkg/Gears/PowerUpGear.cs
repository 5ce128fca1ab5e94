/*
 * Abstract base for power-up gears that adds only an icon sprite to AbstractGear.
 */
using UnityEngine;

namespace Assets.Scripts.PlayerPkg.Gears
{

    public abstract class PowerUpGear : AbstractGear
    {

		public Sprite powerUpIcon;
    }
}
