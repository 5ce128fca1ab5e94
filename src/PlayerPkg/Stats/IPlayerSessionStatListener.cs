/*
 * Subscriber whose Notify method receives an IPlayerSessionStat as its argument.
 */
namespace Assets.Scripts.PlayerPkg.Stats {
    public interface IPlayerSessionStatListener {
        void Notify(IPlayerSessionStat stat);
    }
}
