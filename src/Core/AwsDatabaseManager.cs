/*
 * Wraps player profile storage in the DynamoDB BrimeTro table and a DataSync-backed cloud save of
 * the main player's data. AwsDatabaseManager uses an object-mapped context for key-based load,
 * save and delete of AlroniaUser records, and raw index queries for the social-id lookups, the
 * top-score list, nickname checks and rank position. Every record and query is pinned to game id
 * 1, and results come back through Callback. AwsGameStore stores
 * GameManager.Instance.MainPlayerData as one string entry of a synced dataset. It reloads that
 * data after the player picks a side in a conflict or recovery dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DataModel;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using Assets.Scripts.GUI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Somente um wrapper para Aws Dynamo DB
	/// </summary>
	public class AwsDatabaseManager
	{
		public const string BRIMETRO_TABLE             = "BrimeTro";
		/// <summary>
		/// The one game id used throughout, in two forms: the string goes into numeric (N)
		/// attribute values in raw queries, and the int is the hash key in object-mapped calls.
		/// </summary>
		private const string GAME_ID_VALUE_STR           = "1";
		private const int GAME_ID_VALUE                  = 1;

		private const string BRIMETRO_GAME_COLUMN      = "Game";
		private const string BRIMETRO_USER_COLUMN      = "User";
		private const string BRIMETRO_FACEBOOK_ID_COLUMN		 = "FacebookID";
		private const string BRIMETRO_GOOGLE_ID_COLUMN	 = "GoogleID";
		private const string BRIMETRO_DATA_COLUMN		 = "Data";
		private const string BRIMETRO_FIRST_NAME_COLUMN         = "FirstName";
		private const string BRIMETRO_HIGHEST_DATAPOINTS_COLUMN = "HighestDatapoints";

		/// <summary>
		/// Secondary indexes queried below; each query fixes Game as the partition condition and
		/// adds one condition on the index's range column.
		/// </summary>
		private const string BRIMETRO_HIGHEST_DATAPOINTS_INDEX = "HighestDatapoints-index";
		private const string BRIMETRO_FIRSTNAME_INDEX          = "FirstName-index";
		private const string BRIMETRO_FACEBOOK_ID_INDEX		 = "FacebookID-index";
		private const string BRIMETRO_GOOGLE_ID_INDEX			 = "GoogleID-index";

		private AmazonDynamoDBClient m_databaseClient;
		private DynamoDBContext m_context;

		public AwsDatabaseManager(CognitoAWSCredentials credentials)
		{
			// Both the client and the context built on it use these Cognito credentials and the US
			// East 1 region; LogResponse turns on SDK response logging.
			m_databaseClient = new AmazonDynamoDBClient(credentials, RegionEndpoint.USEast1);
			m_databaseClient.Config.LogResponse = true;
			m_context = new DynamoDBContext(m_databaseClient);
		}

		public void LoadProfile(string identityId, Callback<AlroniaUser> callback)
		{
			// Unlike the index queries, this lookup is not queued on the thread pool; a null or
			// empty identity fails at once with a message and sends no request.
			if (string.IsNullOrEmpty(identityId))
			{
				callback(null, "Não foi possível carregar o perfil pois a identidade esta nula");
				return;
			}

			// Loads by the full primary key (game 1, identity). The callback gets one of three
			// outcomes: an exception gives null plus its message, a found record gives the user
			// with a null error, and a missing record gives null with a null error. Callers
			// therefore tell not-found apart from failure by checking the error.
			m_context.LoadAsync<AlroniaUser>(GAME_ID_VALUE, identityId, (result) =>
			{
				if (result.Exception != null)
				{
					callback(null, result.Exception.Message);
					return;
				}

				if (result.Result != null)
				{
					callback(result.Result, null);
					return;
				}

				callback(null, null);
			});
		}

		public void LoadProfileByFacebook(string facebookId, Callback<AlroniaUser> callback)
		{
			// Looks up the record whose FacebookID equals the given id through that column's
			// index; LoadProfileByGoogle does the same with the Google column and index.
			LoadProfile(BRIMETRO_FACEBOOK_ID_COLUMN, new AttributeValue() { S = facebookId }, BRIMETRO_FACEBOOK_ID_INDEX, 1, callback);
		}

		public void LoadProfileByGoogle(string googleId, Callback<AlroniaUser> callback)
		{
			LoadProfile(BRIMETRO_GOOGLE_ID_COLUMN, new AttributeValue() { S = googleId }, BRIMETRO_GOOGLE_ID_INDEX, 1, callback);
		}

		public void LoadHighestDatapointsProfiles(int limit, Callback<List<AlroniaUser>> callback)
		{	
			ThreadPool.QueueUserWorkItem(a =>
			{
				// The index is read in descending HighestDatapoints order because ScanIndexForward
				// is false, and the > 0 condition leaves out players with no score. For example, a
				// limit of 10 yields at most the ten highest positive scores, best first.
				QueryRequest queryRequest = new QueryRequest
				{
					TableName = BRIMETRO_TABLE,
					IndexName = BRIMETRO_HIGHEST_DATAPOINTS_INDEX,
					Select = "ALL_ATTRIBUTES",
					ScanIndexForward = false,
					ConsistentRead = true,
					Limit = limit,
					KeyConditionExpression = "Game = :game_id and " + BRIMETRO_HIGHEST_DATAPOINTS_COLUMN + " > :field_index",
					ExpressionAttributeValues = new Dictionary<string, AttributeValue> {
						{ ":game_id", new AttributeValue { N = GAME_ID_VALUE_STR }},
						{ ":field_index", new AttributeValue { N = "0" }},
					}
				};

				m_databaseClient.QueryAsync(queryRequest, (result) =>
				{
					if (result.Exception != null)
					{
						callback(null, result.Exception.Message);
						return;
					}

					var users = new List<AlroniaUser>();
					foreach (var values in result.Response.Items)
					{
						users.Add(ToAlroniaUser(values));
					}

					callback(users, null);
				});
			});
		}

		public void CheckNameExists(string nickname, Callback<Boolean> callback)
		{
			ThreadPool.QueueUserWorkItem(a =>
			{
				// The nickname is lowercased and then matched by exact equality on FirstName, so
				// only names stored in that same form are counted. COUNT returns just the number
				// of matches, not the items.
				nickname = nickname.ToLower();

				var queryRequest = new QueryRequest
				{
					TableName = BRIMETRO_TABLE,
					IndexName = BRIMETRO_FIRSTNAME_INDEX,
					Select = "COUNT",
					KeyConditionExpression = "Game = :game_id and " + BRIMETRO_FIRST_NAME_COLUMN + " = :nickname",
					ExpressionAttributeValues = new Dictionary<string, AttributeValue>
					{
						{ ":game_id", new AttributeValue { N = GAME_ID_VALUE_STR }},
						{ ":nickname", new AttributeValue { S = nickname }}
					}
				};

				m_databaseClient.QueryAsync(queryRequest, (result) =>
				{
					if (result.Exception != null)
					{
						callback(false, result.Exception.Message);
						return;
					}

					// On error the callback gets false along with the message, so callers must
					// check the error before trusting a false result.
					callback(result.Response.Count > 0, null);
				});
			});
		}

		public void CalculatePositionRanking(long highestDatapoints, Callback<int> callback)
		{
			ThreadPool.QueueUserWorkItem(a =>
			{
				// Rank is one plus the number of players with a strictly higher score. For
				// example, with stored scores 900, 700 and 700, a query for 700 counts one higher
				// entry and gives rank 2, so tied scores share a rank.
				var queryRequest = new QueryRequest
				{
					TableName = BRIMETRO_TABLE,
					IndexName = BRIMETRO_HIGHEST_DATAPOINTS_INDEX,
					Select = "COUNT",
					ScanIndexForward = false,
					ConsistentRead = true,
					KeyConditionExpression = "Game = :game_id and " + BRIMETRO_HIGHEST_DATAPOINTS_COLUMN + " > :field_index",
					ExpressionAttributeValues = new Dictionary<string, AttributeValue>
					{
						{ ":game_id", new AttributeValue { N = GAME_ID_VALUE_STR }},
						{ ":field_index", new AttributeValue { N = Convert.ToString(highestDatapoints) }}
					}
				};

				m_databaseClient.QueryAsync(queryRequest, (result) =>
				{
					if (result.Exception != null)
					{
						// -1 marks a failed query; it is never a valid rank, since ranks start at
						// 1.
						callback(-1, result.Exception.Message);
						return;
					}

					callback(result.Response.Count + 1, null);
				});
			});
		}

		public void DeleteProfile(AlroniaUser user)
		{
			Debug.Log("Removendo perfil " + user);

			// User is the range key, so no record can be addressed without it; this check and the
			// log line run on the caller's thread before anything is queued.
			if (string.IsNullOrEmpty(user.User))
			{
				Debug.LogWarning("Falha ao remover perfil: Campo User esta nulo");
				return;
			}

			ThreadPool.QueueUserWorkItem(a =>
			{
				// Sets the game hash key to 1 on the caller's object, so the delete targets (1,
				// User) whatever Game held before.
				user.Game = GAME_ID_VALUE;
				m_context.DeleteAsync<AlroniaUser>(user.Game, user.User, (result) =>
				{
					if (result.Exception != null)
					{
						Debug.LogError("Falha ao remover perfil: " + result.Exception.Message);
						return;
					}

					Debug.Log("Perfil removido com sucesso!");
				});
			});
		}

		public void SaveProfileInOtherThread(AlroniaUser user)
		{
			ThreadPool.QueueUserWorkItem(a =>
			{
				SaveProfile(user);
			});
		}

		public void SaveProfile(AlroniaUser user)
		{
			Debug.Log("Salvando perfil " + user + " - " + user.FirstName);

			if (string.IsNullOrEmpty(user.User))
			{
				Debug.LogWarning("Falha ao salvar perfil: Campo User esta nulo");
				return;
			}

			// Overwrites Game with 1 on the passed object before saving, so every profile is
			// stored under the same hash key; SaveProfileInOtherThread runs this same path from
			// the thread pool.
			user.Game = GAME_ID_VALUE;
			m_context.SaveAsync(user, (result) =>
			{
				if (result.Exception != null)
				{
					Debug.LogError("Falha ao salvar perfil: " + result.Exception.Message);
					return;
				}

				Debug.Log("Perfil salvo com sucesso!");
			});
		}

		private void LoadProfile(string fieldIndexName, AttributeValue value, string indexName, int limit, Callback<AlroniaUser> callback)
		{
			LoadProfile(fieldIndexName, value, "=", indexName, limit, callback);
		}

		private void LoadProfile(string fieldIndexName, AttributeValue value, string operatorKind, string indexName, int limit, Callback<AlroniaUser> callback)
		{
			ThreadPool.QueueUserWorkItem(a =>
			{
				QueryRequest queryRequest = new QueryRequest
				{
					TableName = BRIMETRO_TABLE,
					IndexName = indexName,
					Select = "ALL_ATTRIBUTES",
					ConsistentRead = true,
					KeyConditionExpression = "Game = :game_id and " + fieldIndexName + " = :field_index",
					ExpressionAttributeValues = new Dictionary<string, AttributeValue> {
						{ ":game_id", new AttributeValue { N = GAME_ID_VALUE_STR }},
						{ ":field_index", value },
					}
				};

				m_databaseClient.QueryAsync(queryRequest, (result) =>
				{
					if (result.Exception != null)
					{
						callback(null, result.Exception.Message);
						return;
					}

					// Only the first returned item is used, and any further items are ignored; an
					// empty result yields null with a null error.
					if (result.Response.Items.Count > 0)
					{
						callback(ToAlroniaUser(result.Response.Items[0]), null);
						return;
					}

					callback(null, null);
				});
			});
		}

		/// <summary>
		/// A record may lack a social id (only a Facebook or only a Google id stored); every other
		/// column must be present, or a KeyNotFoundException is thrown here.
		/// </summary>
		private AlroniaUser ToAlroniaUser(Dictionary<string, AttributeValue> values)
		{
			// Numbers arrive as strings in N and are parsed here; Data is copied out of the B
			// MemoryStream with ToArray.
			return new AlroniaUser {
				Game               = Convert.ToInt32(values[BRIMETRO_GAME_COLUMN].N),
				User               = values[BRIMETRO_USER_COLUMN].S,
				FacebookID          = values.ContainsKey(BRIMETRO_FACEBOOK_ID_COLUMN) ? values[BRIMETRO_FACEBOOK_ID_COLUMN].S : null,
				GoogleID          = values.ContainsKey(BRIMETRO_GOOGLE_ID_COLUMN) ? values[BRIMETRO_GOOGLE_ID_COLUMN].S : null,
				Data               = values[BRIMETRO_DATA_COLUMN].B.ToArray(),
				FirstName          = values[BRIMETRO_FIRST_NAME_COLUMN].S,
				HighestDatapoints  = Convert.ToInt64(values[BRIMETRO_HIGHEST_DATAPOINTS_COLUMN].N)
			};
		}

		private Dictionary<string, AttributeValue> ToDictionary(AlroniaUser user)
		{
			// Builds a full item whose Game is always "1", regardless of user.Game. user.Data must
			// be non-null, because the MemoryStream constructor rejects null.
			return new Dictionary<string, AttributeValue> {
				{ BRIMETRO_GAME_COLUMN             , new AttributeValue { N = GAME_ID_VALUE_STR }},
				{ BRIMETRO_USER_COLUMN             , new AttributeValue { S = user.User }},
				{ BRIMETRO_FACEBOOK_ID_COLUMN      , new AttributeValue { S = user.FacebookID }},
				{ BRIMETRO_GOOGLE_ID_COLUMN        , new AttributeValue { S = user.GoogleID }},
				{ BRIMETRO_DATA_COLUMN             , new AttributeValue { B = new MemoryStream(user.Data)}},
				{ BRIMETRO_FIRST_NAME_COLUMN         , new AttributeValue { S = user.FirstName }},
				{ BRIMETRO_HIGHEST_DATAPOINTS_COLUMN, new AttributeValue { N = Convert.ToString(user.HighestDatapoints) }}
			};
		}

		private Dictionary<string, AttributeValueUpdate> ToDictionaryUpdate(AlroniaUser user)
		{
			// Uses the same columns as ToDictionary except Game, each with a PUT action that
			// replaces the stored value; the same non-null Data rule applies.
			return new Dictionary<string, AttributeValueUpdate> {
				{ BRIMETRO_USER_COLUMN             , new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { S = user.User }}},
				{ BRIMETRO_FACEBOOK_ID_COLUMN      , new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { S = user.FacebookID} }},
				{ BRIMETRO_GOOGLE_ID_COLUMN         , new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { S = user.GoogleID } }},
				{ BRIMETRO_DATA_COLUMN             , new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { B = new MemoryStream(user.Data)}}},
				{ BRIMETRO_FIRST_NAME_COLUMN         , new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue{ S = user.FirstName }}},
				{ BRIMETRO_HIGHEST_DATAPOINTS_COLUMN, new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue{ N = Convert.ToString(user.HighestDatapoints) }}}
			};
		}

		/// <summary>
		/// Shared result shape: a null error means success, and result then holds the value, which
		/// may still be null when nothing was found.
		/// </summary>
		public delegate void Callback<T>(T result, string error);
	}

	/// <summary>
	/// Wrapper para Aws GameStore.
	/// </summary>
	public class AwsGameStore : DataSync.Core.ConflictListener, DataSync.Core.RecoverListener
	{
		private const string DATA_KEY = "data";

		private CognitoAWSCredentials credentials;
		private DataSync.DataSync dataSyncronizer;

		public AwsGameStore(CognitoAWSCredentials credentials)
		{
			this.credentials = credentials;
			// Opens the "gamedata" dataset and registers this object to handle conflict and
			// recover prompts. It also subscribes the synchronizer to identity changes, so it
			// follows the Cognito identity when that identity changes.
			this.dataSyncronizer = new DataSync.DataSync(credentials, "gamedata");
			this.dataSyncronizer.SetConflictListener(this);
			this.dataSyncronizer.SetRecoverListener(this);
			credentials.IdentityChangedEvent += this.dataSyncronizer.HandleChangeIdentityId;
		}

		public void OnConflictData()
		{
			// Asks the player whether to keep remote or local data. Each choice resolves the
			// conflict and then, in the completion callback, reloads MainPlayerData from the
			// dataset. The back key does nothing, so the dialog needs a button press.
			ModalPanelDetails details = new ModalPanelDetails()
			{
				question = LangProvider.GetText("L0070"),
				button1Details = new EventButtonDetails()
				{
					buttonLabel = LangProvider.GetText("L0071"),
					action = () =>
					{
						Debug.Log("Resolver conflito com opção remota");
						this.dataSyncronizer.ResolveConflitctWithRemote(() =>
						{
							this.Load();
						});
					}
				},
				button2Details = new EventButtonDetails()
				{
					buttonLabel = LangProvider.GetText("L0072"),
					action = () =>
					{
						Debug.Log("Resolver conflito com opção local");
						this.dataSyncronizer.ResolveConflitctWithLocal(() =>
						{
							this.Load();
						});
					}
				},
				backKeyAction = () =>
				{
				}
			};

			ModalPanel.Instance.ShowChoice(details);
		}

		public void OnRecoverData(DataSync.Handler.Recover.DataRecoverHandler handler)
		{
			ModalPanelDetails details = new ModalPanelDetails()
			{
				question = LangProvider.GetText("L0073"),
				button1Details = new EventButtonDetails()
				{
					buttonLabel = LangProvider.GetText("L0009"),
					action = () =>
					{
						// Unlike the conflict path, the handler takes no completion callback, so
						// Load runs as soon as the resolve call returns.
						handler.ResolveWithRemoteData();
						this.Load();
					}
				},
				button2Details = new EventButtonDetails()
				{
					buttonLabel = LangProvider.GetText("L0010"),
					action = () =>
					{
						handler.ResolveWithLocalData();
						this.Load();
					}
				},
				backKeyAction = () =>
				{
				}
			};

			ModalPanel.Instance.ShowChoice(details);
		}

		public void Save()
		{
			// Builds a save from MainPlayerData and turns it into one string stored under
			// DATA_KEY; Load reverses these steps.
			this.dataSyncronizer.Save( new Dictionary<string,string>() {
				{ DATA_KEY, Assets.Scripts.PlayerPkg.SaveBuilder.ToString(Assets.Scripts.PlayerPkg.SaveBuilder.Build(GameManager.Instance.MainPlayerData)) }
			});

		}

		public void Syncronize()
		{
			this.dataSyncronizer.Synchronize();
		}

		public void OnAfterLogin()
		{
			this.dataSyncronizer.OnAfterLogin();
		}

		public void OnAfterLogout()
		{
			this.dataSyncronizer.OnAfterLogout();
		}

		public void Load()
		{
			IDictionary<string,string> savedGame = this.dataSyncronizer.Load();

			// Load stops quietly on a missing key, a null string, or bytes that ToBytes returns as
			// null, leaving MainPlayerData unchanged; otherwise Read fills the existing instance
			// in place.
			if (savedGame.ContainsKey(DATA_KEY))
			{
				string saveString = savedGame[DATA_KEY];
				if (saveString != null)
				{
					byte[] bytes = Assets.Scripts.PlayerPkg.SaveBuilder.ToBytes(saveString);
					if (bytes != null){
						Assets.Scripts.PlayerPkg.SaveBuilder.Read(GameManager.Instance.MainPlayerData, bytes);
						Debug.Log("Dataset load data: " + GameManager.Instance.MainPlayerData);
					}
				}

			}
		}
	}
}
