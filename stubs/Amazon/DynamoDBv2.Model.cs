// Stand-in for the AWS DynamoDB request and response model: attribute values and the Query request and response.
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;

namespace Amazon.DynamoDBv2.Model
{
	public class AttributeValue
	{
		public string S { get; set; }

		public string N { get; set; }

		public MemoryStream B { get; set; }
	}

	public class AttributeValueUpdate
	{
		public AttributeAction Action { get; set; }

		public AttributeValue Value { get; set; }
	}

	public class QueryRequest : AmazonWebServiceRequest
	{
		public string TableName { get; set; }

		public string IndexName { get; set; }

		public Select Select { get; set; }

		/// <summary>
		/// Ascending unless set to false, as the service does.
		/// </summary>
		public bool ScanIndexForward { get; set; } = true;

		public bool ConsistentRead { get; set; }

		/// <summary>
		/// 0 means no limit.
		/// </summary>
		public int Limit { get; set; }

		public string KeyConditionExpression { get; set; }

		public Dictionary<string, AttributeValue> ExpressionAttributeValues { get; set; }
	}

	public class QueryResponse : AmazonWebServiceResponse
	{
		public int Count { get; set; }

		public List<Dictionary<string, AttributeValue>> Items { get; set; }
	}
}
