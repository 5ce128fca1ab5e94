/*
 * Maps one player record of the DynamoDB BrimeTro table. Each record is keyed by the Game hash key
 * and the User range key, and several columns are marked as local secondary index range keys.
 * ToString decodes the Data bytes into a PlayerData so the record can be logged.
 */
using Amazon.DynamoDBv2.DataModel;
using UnityEngine;
using Assets.Scripts.PlayerPkg;



namespace Assets.Scripts.Core
{
	/// <summary>
	/// This table name must match BRIMETRO_TABLE in AwsDatabaseManager.
	/// </summary>
	[DynamoDBTable("BrimeTro")]
	public class AlroniaUser
	{
		[DynamoDBHashKey]
		public int Game { get; set; }

		[DynamoDBRangeKey]
		public string User { get; set; }

		[DynamoDBLocalSecondaryIndexRangeKey()]
		public string FacebookID { get; set; }

		[DynamoDBLocalSecondaryIndexRangeKey()]
		public string GoogleID { get; set; }

		[DynamoDBLocalSecondaryIndexRangeKey()]
		public long HighestDatapoints { get; set; }

		[DynamoDBProperty]
		public byte[] Data { get; set; }

		[DynamoDBLocalSecondaryIndexRangeKey()]
		public string FirstName { get; set; }


		public override string ToString()
		{
			PlayerData value = new PlayerData ();
			// When Data is null, the output shows the freshly constructed PlayerData instead of
			// failing.
			if (Data != null) {
				RankingSaveBuilder.Read (value, Data);
			}
			return "FotunerUser { FirstName: " + FirstName +
				", HighestDatapoints: " + HighestDatapoints +
				", User: " + User +
				", FacebookID: " + FacebookID +
				", GoogleID: " + GoogleID +
				", Data: " + value.ToString() +
				" }";
		}
	}
}
