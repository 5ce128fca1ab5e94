// Stand-in for the AWS DynamoDB client: Query against tables kept as JSON files in the server folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;
using UnityEngine;

namespace Amazon.DynamoDBv2
{
	public interface IAmazonDynamoDB
	{
	}

	public class AmazonDynamoDBClient : IAmazonDynamoDB
	{
		public AmazonDynamoDBClient(AWSCredentials credentials, RegionEndpoint region)
		{
			Config = new ClientConfig();
		}

		public ClientConfig Config { get; private set; }

		/// <summary>
		/// Runs the query at once, on the calling thread.
		/// </summary>
		public void QueryAsync(QueryRequest request, AmazonServiceCallback<QueryRequest, QueryResponse> callback)
		{
			QueryResponse response = null;
			Exception error = null;
			try
			{
				response = Query(request);
			}
			catch (Exception e)
			{
				error = e;
			}
			LocalService.Callback(() => callback(new AmazonServiceResult<QueryRequest, QueryResponse>(response, error)));
		}

		/// <summary>
		/// The key condition is "<attribute> <operator> <placeholder>" clauses joined by "and", as
		/// "Game = :a and X > :b"; its last attribute is the range key of the queried index, which
		/// orders the items. Items without that attribute are not in the index.
		/// </summary>
		private static QueryResponse Query(QueryRequest request)
		{
			var conditions = request.KeyConditionExpression.Split(" and ").Select(c => c.Split(' ')).ToList();
			List<Dictionary<string, StoredAttribute>> items = TableFile.Read(request.TableName)
				.Where(item => conditions.All(c => Matches(item, c[0], c[1], StoredAttribute.From(request.ExpressionAttributeValues[c[2]]))))
				.ToList();

			string rangeKey = conditions[conditions.Count - 1][0];
			var order = Comparer<StoredAttribute>.Create(StoredAttribute.Compare);
			items = (request.ScanIndexForward ? items.OrderBy(i => i[rangeKey], order) : items.OrderByDescending(i => i[rangeKey], order)).ToList();
			if (request.Limit > 0)
			{
				items = items.Take(request.Limit).ToList();
			}

			var response = new QueryResponse { Count = items.Count, Items = new List<Dictionary<string, AttributeValue>>() };
			if (request.Select == null || request.Select.Value != "COUNT")
			{
				response.Items = items.Select(i => i.ToDictionary(a => a.Key, a => a.Value.ToAttributeValue())).ToList();
			}
			return response;
		}

		private static bool Matches(Dictionary<string, StoredAttribute> item, string attribute, string op, StoredAttribute value)
		{
			StoredAttribute stored;
			if (!item.TryGetValue(attribute, out stored) || (stored.N == null) != (value.N == null))
			{
				return false;
			}
			int compare = StoredAttribute.Compare(stored, value);
			switch (op)
			{
				case "=":
					return compare == 0;
				case ">":
					return compare > 0;
				default:
					throw new NotSupportedException("Key condition operator " + op);
			}
		}
	}

	public class AttributeAction
	{
		public static readonly AttributeAction PUT = new AttributeAction();

		private AttributeAction()
		{
		}
	}

	public class Select
	{
		private Select(string value)
		{
			Value = value;
		}

		internal string Value { get; private set; }

		public static implicit operator Select(string value)
		{
			return new Select(value);
		}
	}

	/// <summary>
	/// An attribute as kept in a table file: exactly one of S (string), N (number as text) and B
	/// (binary) is set.
	/// </summary>
	internal class StoredAttribute
	{
		public string S { get; set; }

		public string N { get; set; }

		public byte[] B { get; set; }

		internal static StoredAttribute From(AttributeValue value)
		{
			return new StoredAttribute { S = value.S, N = value.N, B = value.B != null ? value.B.ToArray() : null };
		}

		internal AttributeValue ToAttributeValue()
		{
			return new AttributeValue { S = S, N = N, B = B != null ? new MemoryStream(B) : null };
		}

		/// <summary>
		/// Numbers compare by value, strings by ordinal.
		/// </summary>
		internal static int Compare(StoredAttribute a, StoredAttribute b)
		{
			if (a.N != null && b.N != null)
			{
				return decimal.Parse(a.N, CultureInfo.InvariantCulture).CompareTo(decimal.Parse(b.N, CultureInfo.InvariantCulture));
			}
			return string.CompareOrdinal(a.S, b.S);
		}
	}

	/// <summary>
	/// One file per table in the server folder, holding its items. Callers hold LocalService.Lock
	/// around a read-modify-write.
	/// </summary>
	internal static class TableFile
	{
		internal static List<Dictionary<string, StoredAttribute>> Read(string table)
		{
			lock (LocalService.Lock)
			{
				return LocalService.Read<List<Dictionary<string, StoredAttribute>>>(HostFolders.Server, "dynamodb-" + table + ".json");
			}
		}

		internal static void Write(string table, List<Dictionary<string, StoredAttribute>> items)
		{
			LocalService.Write(HostFolders.Server, "dynamodb-" + table + ".json", items);
		}
	}
}
