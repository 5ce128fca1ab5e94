using Amazon.CognitoIdentity;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Links or unlinks a social login (provider key and token) to the Cognito identity, then
	/// syncs the game store so the saved progress follows the identity.
	/// </summary>
	public class AwsAuthenticator
	{
		private CognitoAWSCredentials credentials;
		private AwsGameStore gameStore;

		public AwsAuthenticator(CognitoAWSCredentials credentials, AwsGameStore gameStore)
		{
			this.credentials = credentials;
			this.gameStore = gameStore;
		}

		public void Login(string providerKey, string token)
		{
			credentials.AddLogin(providerKey, token);
			gameStore.OnAfterLogin();
		}

		public void Logout(string providerKey)
		{
			credentials.RemoveLogin(providerKey);
			gameStore.OnAfterLogout();
		}
	}
}
