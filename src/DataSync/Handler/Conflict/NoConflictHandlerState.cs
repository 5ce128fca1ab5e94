/*
 * First state of the conflict flow. Handle only logs how many conflicts arrived and returns false,
 * leaving them unresolved, and NextState moves on to WaitingChooseConflictResolveHandlerState.
 */
using Amazon.CognitoSync.SyncManager;
using System.Collections.Generic;
using UnityEngine;

namespace DataSync.Handler.Conflict
{
    public class NoConflictHandlerState : ConflictHandlerState
    {
        public NoConflictHandlerState()
        {
        }

        public bool Handle(Dataset dataset, List<SyncConflict> conflicts)
        {
            Debug.Log("Conflict detected: " + conflicts.Count);
            return false;
        }

        public ConflictHandlerState NextState()
        {
            return new WaitingChooseConflictResolveHandlerState();
        }
    }
}
