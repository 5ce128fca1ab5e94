// Stand-in for the AWS Cognito identity credentials: an identity id per device, with the provider logins of each identity kept in the server folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.CognitoSync.SyncManager;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : AWSCredentials
	{
		private const string CACHE_FILE = "cognito-identity.txt";
		// Identity id -> (provider name -> token) of the logins linked to it.
		private const string IDENTITIES_FILE = "cognito-identities.json";

		private RegionEndpoint region;

		public event EventHandler<IdentityChangedArgs> IdentityChangedEvent;

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			this.region = region;
		}

		/// <summary>
		/// The cached id of this device; the first call creates a new identity on the server.
		/// </summary>
		public string GetIdentityId()
		{
			lock (LocalService.Lock)
			{
				string cachePath = Path.Combine(HostFolders.Device, CACHE_FILE);
				if (File.Exists(cachePath))
				{
					return File.ReadAllText(cachePath);
				}

				string identityId = region.SystemName + ":" + Guid.NewGuid();
				var identities = LocalService.Read<Dictionary<string, Dictionary<string, string>>>(HostFolders.Server, IDENTITIES_FILE);
				identities[identityId] = new Dictionary<string, string>();
				LocalService.Write(HostFolders.Server, IDENTITIES_FILE, identities);
				File.WriteAllText(cachePath, identityId);
				return identityId;
			}
		}

		/// <summary>
		/// Links the login to this device's identity. When another identity already holds that
		/// login, this device switches to it and the old identity is merged into it: its logins
		/// move over and its datasets are reported as merged by the next sync.
		/// </summary>
		public void AddLogin(string providerName, string token)
		{
			string oldId = GetIdentityId();
			string newId;
			lock (LocalService.Lock)
			{
				var identities = LocalService.Read<Dictionary<string, Dictionary<string, string>>>(HostFolders.Server, IDENTITIES_FILE);
				Dictionary<string, string> oldLogins;
				if (!identities.TryGetValue(oldId, out oldLogins))
				{
					identities[oldId] = oldLogins = new Dictionary<string, string>();
				}

				newId = identities.Where(i => i.Value.ContainsKey(providerName) && i.Value[providerName] == token).Select(i => i.Key).FirstOrDefault();
				if (newId == oldId)
				{
					return;
				}

				if (newId == null)
				{
					oldLogins[providerName] = token;
					LocalService.Write(HostFolders.Server, IDENTITIES_FILE, identities);
					return;
				}

				foreach (var login in oldLogins)
				{
					identities[newId].TryAdd(login.Key, login.Value);
				}
				identities.Remove(oldId);
				LocalService.Write(HostFolders.Server, IDENTITIES_FILE, identities);
				File.WriteAllText(Path.Combine(HostFolders.Device, CACHE_FILE), newId);
				Dataset.MergeIdentity(oldId, newId);
			}

			if (IdentityChangedEvent != null)
			{
				IdentityChangedEvent(this, new IdentityChangedArgs(oldId, newId));
			}
		}

		/// <summary>
		/// The device keeps no logins, and the link stays on the server as Cognito keeps it, so
		/// there is nothing to remove here: the device stays on its identity.
		/// </summary>
		public void RemoveLogin(string providerName)
		{
		}

		public void Clear()
		{
			ClearIdentityCache();
		}

		public void ClearCredentials()
		{
			ClearIdentityCache();
		}

		/// <summary>
		/// Forgets the cached id; the next GetIdentityId creates a new identity.
		/// </summary>
		public void ClearIdentityCache()
		{
			lock (LocalService.Lock)
			{
				File.Delete(Path.Combine(HostFolders.Device, CACHE_FILE));
			}
		}

		public class IdentityChangedArgs : EventArgs
		{
			internal IdentityChangedArgs(string oldIdentityId, string newIdentityId)
			{
				OldIdentityId = oldIdentityId;
				NewIdentityId = newIdentityId;
			}

			public string OldIdentityId { get; private set; }

			public string NewIdentityId { get; private set; }
		}
	}
}
