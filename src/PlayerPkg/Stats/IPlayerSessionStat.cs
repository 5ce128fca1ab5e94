/*
 * Session stat that can be updated and reset, keeps IPlayerSessionStatListener subscribers and
 * exposes a SafeSByte value.
 */
using Assets.Scripts.Security;

namespace Assets.Scripts.PlayerPkg.Stats {
    public interface IPlayerSessionStat {
        void UpdateStat();

        void Reset();

        void AddListener(IPlayerSessionStatListener listener);

        void RemoveListener(IPlayerSessionStatListener listener);

        SafeSByte GetValue();
    }
}
