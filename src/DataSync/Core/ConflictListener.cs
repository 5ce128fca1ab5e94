/*
 * Callback interface with a single notification, taking no arguments, for conflicting data.
 */
using DataSync.Handler.Recover;

namespace DataSync.Core {
    public interface ConflictListener {
        void OnConflictData();
    }
}
