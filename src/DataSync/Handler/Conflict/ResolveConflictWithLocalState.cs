/*
 * Conflict state that applies a choice of local data. Handle turns every conflict into its local
 * record, passes the whole list to Dataset.Resolve in one call, runs the choose callback and
 * returns true. NextState then returns to NoConflictHandlerState.
 */
using Amazon.CognitoSync.SyncManager;
using System.Collections.Generic;
using UnityEngine;

namespace DataSync.Handler.Conflict
{
    public class ResolveConflictWithLocalState : ConflictHandlerState
    {
        public delegate void OnAfterChooseDelegate();

        private OnAfterChooseDelegate chooseCallback;

        public ResolveConflictWithLocalState(OnAfterChooseDelegate chooseCallback)
        {
            this.chooseCallback = chooseCallback;
        }

        public bool Handle(Dataset dataset, List<SyncConflict> conflicts)
        {
            List<Record> records = new List<Record>();
            foreach (SyncConflict conflict in conflicts)
            {
                Debug.Log("Resolved with local");
                records.Add(conflict.ResolveWithLocalRecord());
            }
            dataset.Resolve(records);
            // The callback runs after Resolve and is invoked without a null check.
            chooseCallback();
            return true;
        }

        public ConflictHandlerState NextState()
        {
            return new NoConflictHandlerState();
        }
    }
}
