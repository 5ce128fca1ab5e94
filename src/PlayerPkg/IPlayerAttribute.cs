/*
 * Upgradable attribute that exposes a SafeByte value and a SafeInt increment price, with
 * bool-returning checks for incrementing.
 */
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg {
    public interface IPlayerAttribute {
        SafeByte GetValue();

        SafeInt GetPriceToIncrement();

        bool Increment();

        bool CanIncrement();
    }
}
