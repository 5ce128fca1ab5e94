/*
 * State-pattern step for Cognito Sync conflicts: Handle takes a dataset and its conflicts and
 * returns a bool, while NextState yields the following state.
 */
using System.Collections.Generic;
using Amazon.CognitoSync.SyncManager;

namespace DataSync.Handler.Conflict {
    public interface ConflictHandlerState {
        bool Handle(Dataset dataset, List<SyncConflict> conflicts);

        ConflictHandlerState NextState();
    }
}
