// Stand-in for the Facebook SDK's result types: what a login, Graph query, invite or share answers.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }

		bool Cancelled { get; }

		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppInviteResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	internal class Result : IGraphResult, IAppInviteResult, IShareResult
	{
		public Result(string error, IDictionary<string, object> resultDictionary)
		{
			Error = error;
			ResultDictionary = resultDictionary;
		}

		public string Error { get; private set; }

		public bool Cancelled
		{
			get { return false; }
		}

		public IDictionary<string, object> ResultDictionary { get; private set; }
	}

	/// <summary>
	/// A login's answer; its keys name the fields of a saved session (AccessToken.ToJson).
	/// </summary>
	internal class LoginResult : Result, ILoginResult
	{
		public static readonly string AccessTokenKey = "access_token";
		public static readonly string ExpirationTimestampKey = "expiration_timestamp";
		public static readonly string PermissionsKey = "permissions";
		public static readonly string UserIdKey = "user_id";

		public LoginResult(string error, AccessToken accessToken) : base(error, new Dictionary<string, object>())
		{
			AccessToken = accessToken;
		}

		public AccessToken AccessToken { get; private set; }
	}
}
