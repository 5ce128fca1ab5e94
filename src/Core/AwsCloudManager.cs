using Amazon;
using Amazon.CognitoIdentity;
using UnityEngine;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Persistent singleton that holds the one Cognito identity and the cloud services built on
	/// it: the ranking database, the synced game store, the ranking queries and the authenticator.
	/// </summary>
	public class AwsCloudManager : MonoBehaviour
	{
		private const string IDENTITY_POOL_ID = "us-east-1:00000000-0000-0000-0000-000000000000";

		public static AwsCloudManager Instance;

		private CognitoAWSCredentials credentials;
		private AwsDatabaseManager database;
		private AwsGameStore gameStore;
		private RankingManager ranking;
		private AwsAuthenticator authenticator;

		private void Awake()
		{
			if (Instance != null)
			{
				Destroy(gameObject);
				return;
			}

			Instance = this;
			DontDestroyOnLoad(this);

			credentials = new CognitoAWSCredentials(IDENTITY_POOL_ID, RegionEndpoint.USEast1);
			database = new AwsDatabaseManager(credentials);
			gameStore = new AwsGameStore(credentials);
			ranking = new RankingManager();
			authenticator = new AwsAuthenticator(credentials, gameStore);
		}

		public AwsDatabaseManager GetDatabase()
		{
			return database;
		}

		public AwsGameStore GetGameStore()
		{
			return gameStore;
		}

		public RankingManager GetRanking()
		{
			return ranking;
		}

		public CognitoAWSCredentials GetCredentials()
		{
			return credentials;
		}

		public AwsAuthenticator GetAuthenticator()
		{
			return authenticator;
		}
	}
}
