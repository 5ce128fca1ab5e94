using System.Collections.Generic;

using Assets.Scripts.Core.Social;
using Assets.Scripts.PlayerPkg;

namespace Assets.Scripts.Core
{
	/// <summary>
	/// Ranking queries backed by the cloud database.
	/// </summary>
	public class RankingManager
	{
		public delegate void Callback<T>(T result, string error);
		
		public void CalculateRankingPosition(long highestDatapoints, Callback<int> callback)
		{
			AwsCloudManager.Instance.GetDatabase().CalculatePositionRanking(highestDatapoints, (position, error) =>
				{
					if (error != null)
					{
						callback(position, error);
					}
					else
					{
						callback(position, null);
					}
				}
			);
		}
		
		public void LoadGlobalRanking(Callback<List<AlroniaUser>> callback)
		{
			// Requests the top 50 profiles by highest data points.
			AwsCloudManager.Instance.GetDatabase().LoadHighestDatapointsProfiles(50, (profiles, error) =>
				{
					if (error != null)
					{
						callback(null, error);
					}
					else
					{
						callback(profiles, null);
					}
				}
			);
		}
		
		/// <summary>
		/// Loads one profile per Facebook friend; failed or missing lookups lower the expected
		/// count so the callback still fires.
		/// </summary>
		public void LoadFriendsRanking(Callback<List<AlroniaUser>> callback)
		{
			// Carrega os amigos do Facebook
			FacebookSocialNetwork.Instance.LoadFriends(result => 
                {
					if (result.Error != null)
					{
						callback(null, result.Error);
					}
                    else
                    {
						// Lista de profiles do Alronia baseado nos ids do FB
						var friendsRanking = new List<AlroniaUser>();
						
						// Quantidade total de amigos no FB
						var friendsCount = result.Friends.Count;

						// Sem amigos, retorna a lista vazia imediatamente
						if (friendsCount == 0)
						{
							// With no friends no lookups run, so the callback must be called here
							// or it would never fire.
							callback(friendsRanking, null);
							return;
						}
						
						// Callback de cada thread de thread
						AwsDatabaseManager.Callback<AlroniaUser> insertEntry = (AlroniaUser friend, string error) =>
								{															
									// Sincroniza somente uma entrada por vez
									lock (friendsRanking)
									{
										if (error != null || friend == null)
										{
											// Subtrai erro da quantidade
											friendsCount--;
										}
										else
										{
											friendsRanking.Add(friend);
										}
										
										// Caso todos as threads já tenham retornado
										if (friendsRanking.Count >= friendsCount)
										{
											callback(friendsRanking, null);
										}
									}
								};
						
						// Busca cada amigo referenciando pelo ID e inseri ele no ranking
						foreach (var friend in result.Friends)
						{
							AwsCloudManager.Instance.GetDatabase().LoadProfileByFacebook(friend.Id, insertEntry);
						}
                    }
                }
            );
		}
		
		public void Save()
		{
			var profile = GameManager.Instance.GetCurrentUser();
			profile.Data = RankingSaveBuilder.Build(GameManager.Instance.MainPlayerData);
			profile.HighestDatapoints = GameManager.Instance.MainPlayerData.HighestDataPoints.GetValue();
			// The nickname is stored lowercased in the ranking profile.
			profile.FirstName = GameManager.Instance.MainPlayerData.Nickname.ToLower();
			
			AwsCloudManager.Instance.GetDatabase().SaveProfile(profile);
		}
	}
}
