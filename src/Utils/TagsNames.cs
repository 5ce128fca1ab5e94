/*
 * Holds string constants for GameObject tags, so code compares tags through one shared name
 * instead of repeating literals, as SimpleBullet does with MAIN_CAMERA. Each value must match a
 * tag defined in the Unity project exactly, and tag comparison is case-sensitive. Some values
 * differ from their constant names, e.g. PLAYER is "MainPlayer".
 */
namespace Assets.Scripts.Utils
{
    public class TagsNames
    {
        public const string METEOR = "Meteor";
        public const string METEOR_PARTICLE = "Meteor_Particle";
        public const string DARK_HOLE = "DarkHole";
        public const string PLAYER = "MainPlayer";
        public const string MAIN_CAMERA = "MainCamera";
        public const string PLANET = "Planet";
        public const string HUD = "HUD";
        public const string EVENT_GUI ="EventGUI";
        public const string ENEMY_BULLET = "Enemy_Bullet";
        public const string BULLET = "Bullet";
        public const string ENEMY_SHIP = "EnemyShip";
        public const string MAIN_MENU_LOGO = "MainMenuLogo";
        public const string MAIN_MENU_GUI = "MainMenuGUI";
        public const string MISSILE = "Missile";
        public const string CANVAS = "Canvas";
        public const string BACKGROUND = "Background";
        public const string CHUNK_LOADER = "ChunkLoader";
        public const string MENU = "Menu";
        public const string HANGAR_MENU = "HangarMenu";
        public const string STORE_MENU = "StoreMenu";
        public const string DOUBLE_TOUCH_INDICATOR = "DoubleTouchIndicator";
        public const string SLIDE_TOUCH_INDICATOR = "SlideTouchIndicator";
        public const string DATA_POINT = "DataPoint";
        public const string PLAYER_INVINCIBLE = "MainPlayerInvincible";
        /// <summary>
        /// Unlike the other values, this one is lower case with an underscore, and it must be
        /// written that way to match.
        /// </summary>
        public const string GRAVITY_PULSE = "gravity_pulse";
        public const string METEOR_PARTICLE_OBJECT_POOL = "MeteorParticle_ObjectPool";
    }
}
