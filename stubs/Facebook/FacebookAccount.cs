// Stand-in for the Facebook user accounts: read from facebook-accounts.json in the server folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// The file is a JSON array of accounts:
	/// [{ "id": "1001", "first_name": "Ana", "last_name": "Lima", "friends": ["1002"] }, ...]
	/// </summary>
	internal class FacebookAccount
	{
		private const string ACCOUNTS_FILE = "facebook-accounts.json";

		public string Id;
		public string FirstName;
		public string LastName;
		public List<string> FriendIds = new List<string>();

		public static Dictionary<string, FacebookAccount> LoadAll()
		{
			Dictionary<string, FacebookAccount> accounts = new Dictionary<string, FacebookAccount>();
			string path = Path.Combine(HostFolders.Server, ACCOUNTS_FILE);
			if (!File.Exists(path))
			{
				return accounts;
			}
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (JsonElement entry in document.RootElement.EnumerateArray())
				{
					FacebookAccount account = new FacebookAccount
					{
						Id = entry.GetProperty("id").GetString(),
						FirstName = entry.GetProperty("first_name").GetString(),
						LastName = entry.GetProperty("last_name").GetString()
					};
					JsonElement friends;
					if (entry.TryGetProperty("friends", out friends))
					{
						foreach (JsonElement friend in friends.EnumerateArray())
						{
							account.FriendIds.Add(friend.GetString());
						}
					}
					accounts[account.Id] = account;
				}
			}
			return accounts;
		}

		/// <summary>
		/// The account as Graph answers it: id, first_name, last_name.
		/// </summary>
		public Dictionary<string, object> ToGraph()
		{
			return new Dictionary<string, object>
			{
				{ "id", Id },
				{ "first_name", FirstName },
				{ "last_name", LastName }
			};
		}
	}
}
