/*
 * Wraps one Cognito Sync dataset for a Unity game. Save and Load write and read its records, and
 * Synchronize exchanges them with the service. The SDK's sync callbacks are routed to the handlers
 * here. Conflicts go through a ConflictHandlerState object that each conflict callback advances,
 * and the two resolve methods swap in a resolving state and synchronize again so that the next
 * callback applies the choice. When the SDK reports datasets to merge, HandleDatasetMerged keeps
 * the newest one and lets a RecoverListener, or a default, pick whose data survives, while
 * conflict handling is paused.
 */
using Amazon.CognitoIdentity;
using Amazon.CognitoSync.SyncManager;
using Amazon;
using System.Collections.Generic;
using DataSync.Core;
using System;
using DataSync.Handler.Recover;
using System.Text;
using DataSync.Handler.Conflict;
using UnityEngine;

namespace DataSync
{
    public class DataSync
    {
        private string DatasetName;

        private CognitoAWSCredentials credentials;

        private CognitoSyncManager syncManager;

        private Dataset datasetData;

        /// <summary>
        /// Current step of the conflict flow; it starts as NoConflictHandlerState and is replaced
        /// by each NextState result or by the resolve methods.
        /// </summary>
        private ConflictHandlerState conflictState;

        private RecoverListener recoverListener;

        private ConflictListener conflictListener;

        /// <summary>
        /// True from the start of HandleDatasetMerged until the deletion of the kept unauth dataset
        /// syncs successfully; while it is set, merge and conflict callbacks return false at once.
        /// </summary>
        private bool mergeInCourse;

        public DataSync(CognitoAWSCredentials credentials, string DatasetName) : this(credentials, DatasetName, false)
        {
        }

        public DataSync(CognitoAWSCredentials credentials, string DatasetName, bool CleanDataAndExit)
        {
            this.credentials = credentials;
            // The sync manager always uses the US East 1 region endpoint.
            syncManager = new CognitoSyncManager(credentials, RegionEndpoint.USEast1);
            conflictState = new NoConflictHandlerState();
            mergeInCourse = false;
            if (CleanDataAndExit)
            {
                Debug.Log("Cleaning credentials");
                credentials.Clear();
                credentials.ClearCredentials();
                credentials.ClearIdentityCache();
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
                Application.Quit();
            }

            Debug.Log("Creating dataset");

            datasetData = syncManager.OpenOrCreateDataset(DatasetName);
            // Success and failure are events, so their handlers add up, while the conflict, merge
            // and delete callbacks are single delegates that these assignments replace.
            datasetData.OnSyncSuccess += HandleSyncSuccess;
            datasetData.OnSyncFailure += HandleSyncFailure;
            datasetData.OnSyncConflict = HandleSyncConflict;
            datasetData.OnDatasetMerged = HandleDatasetMerged;
            datasetData.OnDatasetDeleted = HandleDatasetDeleted;
        }

        public void HandleChangeIdentityId(object sender, CognitoAWSCredentials.IdentityChangedArgs args)
        {
            Debug.Log("IdentityIds: " + args.OldIdentityId + " -> " + args.NewIdentityId);
        }

        public void Save(IDictionary<string, string> data)
        {
            Debug.Log("Save");
            datasetData.PutAll(data);
        }

        public IDictionary<string, string> Load()
        {
            Debug.Log("Load");
            return datasetData.GetAll();
        }

        public void Synchronize()
        {
            Debug.Log("Synchronize");
            datasetData.Synchronize();
        }

        public void SetConflictListener(ConflictListener listener)
        {
            conflictListener = listener;
        }

        public void SetRecoverListener(RecoverListener listener)
        {
            recoverListener = listener;
        }

        /// <summary>
        /// Runs two synchronizations back to back. The one-shot handler unhooks itself before
        /// starting the second, so the second success does not chain a third. If the first sync
        /// fails, the handler stays attached and fires on whichever sync next succeeds.
        /// </summary>
        public void OnAfterLogin()
        {
            EventHandler<SyncSuccessEvent> callbackSuccess = null;
            callbackSuccess = delegate (object sender, SyncSuccessEvent e)
            {
                datasetData.OnSyncSuccess -= callbackSuccess;
                datasetData.Synchronize();
            };
            datasetData.OnSyncSuccess += callbackSuccess;
            datasetData.Synchronize();
        }

        public void OnAfterLogout()
        {
            datasetData.Synchronize();
        }

        /// <summary>
        /// Valid only after a conflict has moved the state past NoConflictHandlerState. The new
        /// state waits until the Synchronize below raises the conflict again, then resolves it with
        /// local records and calls resolveCallback; calling again first replaces the pending
        /// choice.
        /// </summary>
        public void ResolveConflitctWithLocal(ResolveConflictWithLocalState.OnAfterChooseDelegate resolveCallback)
        {
            if (conflictState.GetType() == typeof(NoConflictHandlerState))
            {
                throw new InvalidOperationException("No have conflict to be resolve");
            }
            conflictState = new ResolveConflictWithLocalState(resolveCallback);
            datasetData.Synchronize();
        }

        /// <summary>
        /// Same flow as ResolveConflitctWithLocal, but the conflicts are resolved with the remote
        /// records.
        /// </summary>
        public void ResolveConflitctWithRemote(ResolveConflictWithRemoteState.OnAfterChooseDelegate resolveCallback)
        {
            if (conflictState.GetType() == typeof(NoConflictHandlerState))
            {
                throw new InvalidOperationException("No have conflict to be resolve");
            }
            conflictState = new ResolveConflictWithRemoteState(resolveCallback);
            datasetData.Synchronize();
        }

        private bool HandleDatasetDeleted(Dataset dataset)
        {
            Debug.Log("HandleDatasetDeleted");
            return true;
        }

        /// <summary>
        /// Runs one merge at a time. Of the named datasets, the one with the latest
        /// LastModifiedDate is kept and each other one is deleted and synchronized; e.g. A at time
        /// 10, B at 30 and C at 20 keeps A, then keeps B and deletes A, then deletes C. A null date
        /// makes .Value throw, and at least one name is needed.
        /// </summary>
        public bool HandleDatasetMerged(Dataset authDataset, List<string> datasetNames)
        {
            Debug.Log("HandleDatasetMerged");
            Dataset unauthDataset = null;
            if (mergeInCourse)
            {
                Debug.Log("Merge in course");
                return false;
            }
            mergeInCourse = true;
            foreach (string item in datasetNames)
            {
                Dataset dataset = syncManager.OpenOrCreateDataset(item);
                Debug.Log("Loading remote dataset: " + item + " Last modification: " + dataset.Metadata.LastModifiedDate);
                if (unauthDataset == null)
                {
                    unauthDataset = dataset;
                    continue;
                }
                if (DateTime.Compare(dataset.Metadata.LastModifiedDate.Value, unauthDataset.Metadata.LastModifiedDate.Value) > 0)
                {
                    Debug.Log("Removing old remote dataset: " + unauthDataset.Metadata.DatasetName);
                    unauthDataset.Delete();
                    unauthDataset.Synchronize();
                    unauthDataset = dataset;
                    continue;
                }
                Debug.Log("Removing old remote dataset: " + dataset.Metadata.DatasetName);
                dataset.Delete();
                dataset.Synchronize();
            }
            Debug.Log("Old remote dataset choosed: " + unauthDataset.Metadata.DatasetName + " Last Modification: " + unauthDataset.Metadata.LastModifiedDate);
            EventHandler<SyncSuccessEvent> onSyncSuccessLambda = null;

            // Runs once the kept dataset has synchronized, so both datasets hold current records
            // before the choice. The choose callback deletes the kept dataset and unhooks this
            // handler, and mergeInCourse clears only after that deletion syncs.
            onSyncSuccessLambda = delegate
            {
                Debug.Log("Authentication data: " + DictToString(authDataset.GetAll()));
                Debug.Log("Unauthentication data: " + DictToString(unauthDataset.GetAll()));
                DataRecoverHandler dataRecoverHandler = new DataRecoverHandler(authDataset, unauthDataset, delegate
                {
                    Debug.Log("Removing old remote dataset: " + unauthDataset.Metadata.DatasetName);
                    unauthDataset.Delete();
                    unauthDataset.OnSyncSuccess -= onSyncSuccessLambda;
                    unauthDataset.OnSyncSuccess += delegate
                    {
                        mergeInCourse = false;
                    };
                    unauthDataset.Synchronize();
                });
                // Without a listener the authenticated data wins and the unauth data is dropped;
                // with one, the listener must call a resolve method on the handler or
                // mergeInCourse stays true.
                if (recoverListener == null)
                {
                    dataRecoverHandler.ResolveWithRemoteData();
                }
                else
                {
                    recoverListener.OnRecoverData(dataRecoverHandler);
                }
            };
            unauthDataset.OnSyncSuccess += onSyncSuccessLambda;
            unauthDataset.Synchronize();
            return true;
        }

        /// <summary>
        /// Joins entries as key = 'value' with no separator between them, e.g. {a:1, b:2} gives a =
        /// '1'b = '2'.
        /// </summary>
        public string DictToString<T, V>(IEnumerable<KeyValuePair<T, V>> items)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (KeyValuePair<T, V> item in items)
            {
                stringBuilder.AppendFormat("{0} = '{1}'", item.Key, item.Value);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Ignores conflicts during a merge. Otherwise the first conflict moves NoConflict to
        /// Waiting and notifies the listener. While waiting, each repeat conflict returns false and
        /// notifies it again. After a resolve call, the resolving state settles the conflicts,
        /// returns true and falls back to NoConflict.
        /// </summary>
        private bool HandleSyncConflict(Dataset dataset, List<SyncConflict> conflicts)
        {
            Debug.Log("HandleSyncConflict");
            if (mergeInCourse)
            {
                Debug.Log("Merge in course");
                return false;
            }
            bool result = conflictState.Handle(dataset, conflicts);
            conflictState = conflictState.NextState();
            if (conflictState.GetType() == typeof(WaitingChooseConflictResolveHandlerState) && conflictListener != null)
            {
                conflictListener.OnConflictData();
            }
            return result;
        }

        private void HandleSyncSuccess(object sender, SyncSuccessEvent e)
        {
            Debug.Log("HandleSyncSuccess");
        }

        private void HandleSyncFailure(object sender, SyncFailureEvent e)
        {
            Debug.Log("HandleSyncFailure");
            Debug.LogException(e.Exception);
        }
    }
}
