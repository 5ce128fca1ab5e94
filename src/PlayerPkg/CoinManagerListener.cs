/*
 * Callback that receives a transaction's points change as an int, so the change may be negative.
 */
namespace Assets.Scripts.PlayerPkg {
    public interface CoinManagerListener {
        void NewTransaction(int pointsModified);
    }
}
