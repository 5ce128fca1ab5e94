/*
 * Holds the authenticated and unauth datasets found during a merge and applies the pick between
 * them, then runs the callback if one was given.
 */
using UnityEngine;
using Amazon.CognitoSync.SyncManager;

namespace DataSync.Handler.Recover
{
    public class DataRecoverHandler
    {
        public delegate void OnAfterChooseDelegate();

        private Dataset authDataset;

        private Dataset unauthDataset;

        private OnAfterChooseDelegate chooseCallback;

        public DataRecoverHandler(Dataset authDataset, Dataset unauthDataset, OnAfterChooseDelegate chooseCallback)
        {
            this.authDataset = authDataset;
            this.unauthDataset = unauthDataset;
            this.chooseCallback = chooseCallback;
        }

        /// <summary>
        /// Copies every unauth record into the authenticated dataset, overwriting keys both share,
        /// and synchronizes it before the callback.
        /// </summary>
        public void ResolveWithLocalData()
        {
            Debug.Log("Data choosed: Unauthentication");
            authDataset.PutAll(unauthDataset.GetAll());
            authDataset.Synchronize();
            if (chooseCallback != null)
            {
                chooseCallback();
            }
        }

        /// <summary>
        /// Leaves the authenticated data as it is and only runs the callback.
        /// </summary>
        public void ResolveWithRemoteData()
        {
            Debug.Log("Data choosed: Authentication");
            if (chooseCallback != null)
            {
                chooseCallback();
            }
        }
    }
}
