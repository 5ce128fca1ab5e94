/*
 * Conflict state held while the user decides. Handle logs and returns false without resolving
 * anything, and NextState returns this same instance, so only DataSync's resolve methods move the
 * flow on.
 */
using Amazon.CognitoSync.SyncManager;
using System.Collections.Generic;
using UnityEngine;

namespace DataSync.Handler.Conflict
{
    public class WaitingChooseConflictResolveHandlerState : ConflictHandlerState
    {
        public WaitingChooseConflictResolveHandlerState()
        {
        }

        public bool Handle(Dataset dataset, List<SyncConflict> conflicts)
        {
            Debug.Log("Waiting conflict resolution from user");

            return false;
        }

        public ConflictHandlerState NextState()
        {
            return this;
        }
    }
}
