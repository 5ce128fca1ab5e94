// Stand-in for the AWS Cognito Sync manager: datasets of key/value records kept per identity in the device folder and synchronized with their copy in the server folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.CognitoIdentity;
using UnityEngine;

namespace Amazon.CognitoSync.SyncManager
{
	public class CognitoSyncManager
	{
		private CognitoAWSCredentials credentials;

		public CognitoSyncManager(CognitoAWSCredentials cognitoCredentials, RegionEndpoint endpoint)
		{
			credentials = cognitoCredentials;
		}

		public Dataset OpenOrCreateDataset(string datasetName)
		{
			return new Dataset(datasetName, credentials);
		}
	}

	/// <summary>
	/// A dataset of the current identity. Both files map "identityId/datasetName" to the dataset;
	/// each record carries the server's sync count it was last synced at, so a sync pulls what
	/// changed on the server since then and pushes what changed here. Callbacks run on the calling
	/// thread, inside Synchronize.
	/// </summary>
	public class Dataset
	{
		private const string LOCAL_FILE = "cognito-sync-local.json";
		private const string REMOTE_FILE = "cognito-sync.json";

		public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);

		public delegate bool DatasetDeletedDelegate(Dataset dataset);

		public delegate bool DatasetMergedDelegate(Dataset dataset, List<string> datasetNames);

		public SyncConflictDelegate OnSyncConflict;

		public DatasetDeletedDelegate OnDatasetDeleted;

		public DatasetMergedDelegate OnDatasetMerged;

		public event EventHandler<SyncSuccessEvent> OnSyncSuccess;

		public event EventHandler<SyncFailureEvent> OnSyncFailure;

		private string name;

		private CognitoAWSCredentials credentials;

		internal Dataset(string name, CognitoAWSCredentials credentials)
		{
			this.name = name;
			this.credentials = credentials;
		}

		/// <summary>
		/// The server copy's metadata; LastModifiedDate is null while the dataset is not on the
		/// server.
		/// </summary>
		public DatasetMetadata Metadata
		{
			get
			{
				lock (LocalService.Lock)
				{
					StoredDataset remote = ReadRemote().GetValueOrDefault(Key());
					return new DatasetMetadata(name, remote != null ? remote.LastModified : null);
				}
			}
		}

		public IDictionary<string, string> GetAll()
		{
			lock (LocalService.Lock)
			{
				StoredDataset local = ReadLocal().GetValueOrDefault(Key());
				var values = new Dictionary<string, string>();
				if (local != null)
				{
					foreach (var record in local.Records)
					{
						values[record.Key] = record.Value.Value;
					}
				}
				return values;
			}
		}

		/// <summary>
		/// Writes the local copy only; a record whose value changes is pushed by the next sync.
		/// </summary>
		public void PutAll(IDictionary<string, string> values)
		{
			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				StoredDataset dataset = Open(local, Key());
				foreach (var value in values)
				{
					StoredRecord record;
					if (!dataset.Records.TryGetValue(value.Key, out record))
					{
						dataset.Records[value.Key] = record = new StoredRecord();
					}
					if (record.Value != value.Value)
					{
						record.Value = value.Value;
						record.Modified = true;
					}
				}
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
			}
		}

		/// <summary>
		/// Writes the records chosen for conflicts; they count as synced at the server's version,
		/// so the sync that goes on pushes a kept local value and no longer sees a conflict.
		/// </summary>
		public void Resolve(List<Record> remoteRecords)
		{
			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				StoredDataset dataset = Open(local, Key());
				foreach (Record record in remoteRecords)
				{
					dataset.Records[record.Key] = new StoredRecord { Value = record.Value, SyncCount = record.SyncCount, Modified = record.Modified };
				}
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
			}
		}

		/// <summary>
		/// Removes the local and the server copy at once.
		/// </summary>
		public void Delete()
		{
			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				var remote = ReadRemote();
				local.Remove(Key());
				remote.Remove(Key());
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
				LocalService.Write(HostFolders.Server, REMOTE_FILE, remote);
			}
		}

		/// <summary>
		/// Ends with OnSyncSuccess or OnSyncFailure, unless a callback answered false: then the
		/// sync just stops.
		/// </summary>
		public void Synchronize()
		{
			try
			{
				if (!Run())
				{
					return;
				}
			}
			catch (Exception e)
			{
				if (OnSyncFailure != null)
				{
					OnSyncFailure(this, new SyncFailureEvent(e));
				}
				return;
			}

			if (OnSyncSuccess != null)
			{
				OnSyncSuccess(this, new SyncSuccessEvent());
			}
		}

		private bool Run()
		{
			string key = Key();

			// Datasets merged in from another identity sit on the server as "<name>.<oldId>" and
			// are reported by every sync until they are deleted.
			List<string> merged;
			lock (LocalService.Lock)
			{
				merged = ReadRemote().Keys.Where(k => k.StartsWith(key + ".")).Select(k => k.Substring(k.IndexOf('/') + 1)).ToList();
			}
			if (merged.Count > 0 && OnDatasetMerged != null && !OnDatasetMerged(this, merged))
			{
				return false;
			}

			// Synced before but gone from the server: deleted there.
			bool deletedRemotely;
			lock (LocalService.Lock)
			{
				StoredDataset synced = ReadLocal().GetValueOrDefault(key);
				deletedRemotely = synced != null && synced.SyncCount > 0 && !ReadRemote().ContainsKey(key);
			}
			if (deletedRemotely)
			{
				if (OnDatasetDeleted == null || !OnDatasetDeleted(this))
				{
					return false;
				}
				lock (LocalService.Lock)
				{
					var local = ReadLocal();
					local.Remove(key);
					LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
				}
				return true;
			}

			var conflicts = new List<SyncConflict>();
			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				StoredDataset localDataset = Open(local, key);
				StoredDataset remoteDataset = ReadRemote().GetValueOrDefault(key);
				if (remoteDataset != null)
				{
					foreach (var remoteRecord in remoteDataset.Records)
					{
						StoredRecord localRecord = localDataset.Records.GetValueOrDefault(remoteRecord.Key);
						if (localRecord != null && localRecord.SyncCount >= remoteRecord.Value.SyncCount)
						{
							continue;
						}
						if (localRecord != null && localRecord.Modified && localRecord.Value != remoteRecord.Value.Value)
						{
							conflicts.Add(new SyncConflict(remoteRecord.Key, remoteRecord.Value, localRecord));
							continue;
						}
						localDataset.Records[remoteRecord.Key] = new StoredRecord { Value = remoteRecord.Value.Value, SyncCount = remoteRecord.Value.SyncCount };
					}
				}
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
			}
			if (conflicts.Count > 0 && (OnSyncConflict == null || !OnSyncConflict(this, conflicts)))
			{
				return false;
			}

			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				var remote = ReadRemote();
				StoredDataset localDataset = Open(local, key);
				StoredDataset remoteDataset = Open(remote, key);
				bool pushed = false;
				foreach (var localRecord in localDataset.Records)
				{
					// A conflict left unresolved keeps its local change for a later sync.
					StoredRecord remoteRecord = remoteDataset.Records.GetValueOrDefault(localRecord.Key);
					if (!localRecord.Value.Modified || remoteRecord != null && remoteRecord.SyncCount > localRecord.Value.SyncCount)
					{
						continue;
					}
					remoteDataset.SyncCount++;
					remoteDataset.Records[localRecord.Key] = new StoredRecord { Value = localRecord.Value.Value, SyncCount = remoteDataset.SyncCount };
					localRecord.Value.SyncCount = remoteDataset.SyncCount;
					localRecord.Value.Modified = false;
					pushed = true;
				}
				if (pushed)
				{
					remoteDataset.LastModified = DateTime.UtcNow;
					LocalService.Write(HostFolders.Server, REMOTE_FILE, remote);
				}
				localDataset.SyncCount = remoteDataset.SyncCount;
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
			}
			return true;
		}

		/// <summary>
		/// Called by the identity stand-in when this device switches from oldId to newId: the old
		/// identity's datasets, on the server and on this device, become newId's "<name>.<oldId>",
		/// which the next sync of "<name>" reports as merged.
		/// </summary>
		internal static void MergeIdentity(string oldId, string newId)
		{
			lock (LocalService.Lock)
			{
				var local = ReadLocal();
				var remote = ReadRemote();
				string prefix = oldId + "/";
				var keys = remote.Keys.Concat(local.Where(d => d.Value.Records.Count > 0).Select(d => d.Key)).Where(k => k.StartsWith(prefix)).Distinct().ToList();
				foreach (string oldKey in keys)
				{
					string newKey = newId + "/" + oldKey.Substring(prefix.Length) + "." + oldId;
					StoredDataset dataset;
					if (!remote.Remove(oldKey, out dataset))
					{
						dataset = new StoredDataset { LastModified = DateTime.UtcNow };
					}
					remote[newKey] = dataset;
					if (local.Remove(oldKey, out dataset))
					{
						local[newKey] = dataset;
					}
				}
				LocalService.Write(HostFolders.Device, LOCAL_FILE, local);
				LocalService.Write(HostFolders.Server, REMOTE_FILE, remote);
			}
		}

		private string Key()
		{
			return credentials.GetIdentityId() + "/" + name;
		}

		private static Dictionary<string, StoredDataset> ReadLocal()
		{
			return LocalService.Read<Dictionary<string, StoredDataset>>(HostFolders.Device, LOCAL_FILE);
		}

		private static Dictionary<string, StoredDataset> ReadRemote()
		{
			return LocalService.Read<Dictionary<string, StoredDataset>>(HostFolders.Server, REMOTE_FILE);
		}

		private static StoredDataset Open(Dictionary<string, StoredDataset> store, string key)
		{
			StoredDataset dataset;
			if (!store.TryGetValue(key, out dataset))
			{
				store[key] = dataset = new StoredDataset();
			}
			return dataset;
		}
	}

	public class DatasetMetadata
	{
		internal DatasetMetadata(string datasetName, DateTime? lastModifiedDate)
		{
			DatasetName = datasetName;
			LastModifiedDate = lastModifiedDate;
		}

		public string DatasetName { get; private set; }

		public DateTime? LastModifiedDate { get; private set; }
	}

	public class Record
	{
		internal Record(string key, string value, long syncCount, bool modified)
		{
			Key = key;
			Value = value;
			SyncCount = syncCount;
			Modified = modified;
		}

		internal string Key { get; private set; }

		internal string Value { get; private set; }

		internal long SyncCount { get; private set; }

		internal bool Modified { get; private set; }
	}

	public class SyncConflict
	{
		private string key;

		private StoredRecord remote;

		private StoredRecord local;

		internal SyncConflict(string key, StoredRecord remote, StoredRecord local)
		{
			this.key = key;
			this.remote = remote;
			this.local = local;
		}

		/// <summary>
		/// The local value, to be pushed over the server's.
		/// </summary>
		public Record ResolveWithLocalRecord()
		{
			return new Record(key, local.Value, remote.SyncCount, true);
		}

		public Record ResolveWithRemoteRecord()
		{
			return new Record(key, remote.Value, remote.SyncCount, false);
		}
	}

	public class SyncSuccessEvent : EventArgs
	{
		internal SyncSuccessEvent()
		{
		}
	}

	public class SyncFailureEvent : EventArgs
	{
		internal SyncFailureEvent(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// A dataset as kept in a file. SyncCount counts the server's pushes; the local copy keeps the
	/// count it was last synced at. LastModified is set on the server copy only.
	/// </summary>
	internal class StoredDataset
	{
		public long SyncCount { get; set; }

		public DateTime? LastModified { get; set; }

		public Dictionary<string, StoredRecord> Records { get; set; } = new Dictionary<string, StoredRecord>();
	}

	internal class StoredRecord
	{
		public string Value { get; set; }

		public long SyncCount { get; set; }

		public bool Modified { get; set; }
	}
}
