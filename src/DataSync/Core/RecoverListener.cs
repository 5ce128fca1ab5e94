/*
 * Callback interface that hands a DataRecoverHandler to the listener when data is to be recovered.
 */
using DataSync.Handler.Recover;

namespace DataSync.Core {
    public interface RecoverListener {
        void OnRecoverData(DataRecoverHandler handler);
    }
}
