// Stand-in for the Facebook SDK's FB entry point: sign-in, Graph "/me" queries, app invites and link sharing answered from local accounts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IMobileFacebook
	{
		void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback);
	}

	/// <summary>
	/// The signed-in account is the one the GAME_FACEBOOK_ACCOUNT setting names; the session is kept
	/// in the device folder so that a later app start is already logged in.
	/// </summary>
	public static class FB
	{
		private const string ACCOUNT_SETTING = "GAME_FACEBOOK_ACCOUNT";
		private const string SESSION_FILE = "facebook-session.json";

		private static readonly IMobileFacebook mobile = new MobileFacebook();

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static IMobileFacebook Mobile
		{
			get { return mobile; }
		}

		private static string SessionPath
		{
			get { return Path.Combine(HostFolders.Device, SESSION_FILE); }
		}

		public static void Init(InitDelegate onInitComplete = null)
		{
			AccessToken.CurrentAccessToken = LoadSession();
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string accountId = Environment.GetEnvironmentVariable(ACCOUNT_SETTING);
			LoginResult result;
			if (accountId == null || !FacebookAccount.LoadAll().ContainsKey(accountId))
			{
				result = new LoginResult("There is no such Facebook account: " + accountId, null);
			}
			else
			{
				AccessToken token = new AccessToken("fb-token-" + accountId, accountId, DateTime.UtcNow.AddDays(1),
					permissions ?? new List<string>());
				AccessToken.CurrentAccessToken = token;
				File.WriteAllText(SessionPath, token.ToJson());
				result = new LoginResult(null, token);
			}
			callback?.Invoke(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			File.Delete(SessionPath);
		}

		/// <summary>
		/// Answers "/me" queries from the signed-in account: id, first_name and last_name, and
		/// friends.data with the same fields per friend when the query asks for friends.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Dictionary<string, FacebookAccount> accounts = FacebookAccount.LoadAll();
			FacebookAccount me;
			Result result;
			if (!IsLoggedIn || !accounts.TryGetValue(AccessToken.CurrentAccessToken.UserId, out me))
			{
				result = new Result("Not logged in to Facebook", null);
			}
			else if (!query.StartsWith("/me"))
			{
				result = new Result("Unsupported Graph query: " + query, null);
			}
			else
			{
				Dictionary<string, object> data = me.ToGraph();
				if (query.Contains("friends"))
				{
					List<object> friends = new List<object>();
					foreach (string friendId in me.FriendIds)
					{
						FacebookAccount friend;
						if (accounts.TryGetValue(friendId, out friend))
						{
							friends.Add(friend.ToGraph());
						}
					}
					data["friends"] = new Dictionary<string, object> { { "data", friends } };
				}
				result = new Result(null, data);
			}
			callback?.Invoke(result);
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			callback?.Invoke(new Result(null, new Dictionary<string, object>()));
		}

		/// <summary>
		/// The session saved by the last login (AccessToken.ToJson), while it has not expired.
		/// </summary>
		private static AccessToken LoadSession()
		{
			if (!File.Exists(SessionPath))
			{
				return null;
			}
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(SessionPath)))
			{
				JsonElement session = document.RootElement;
				DateTime expiration = DateTimeOffset.FromUnixTimeSeconds(
					long.Parse(session.GetProperty(LoginResult.ExpirationTimestampKey).GetString())).UtcDateTime;
				if (expiration <= DateTime.UtcNow)
				{
					return null;
				}
				return new AccessToken(session.GetProperty(LoginResult.AccessTokenKey).GetString(),
					session.GetProperty(LoginResult.UserIdKey).GetString(), expiration,
					session.GetProperty(LoginResult.PermissionsKey).GetString().Split(',', StringSplitOptions.RemoveEmptyEntries));
			}
		}

		private class MobileFacebook : IMobileFacebook
		{
			public void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				callback?.Invoke(new Result(null, new Dictionary<string, object>()));
			}
		}
	}
}
