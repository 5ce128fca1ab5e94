// Stand-in for the AWS SDK's Amazon.Runtime: credentials and request/response base types, the client config and the async result of a service call.
using System;

namespace Amazon.Runtime
{
	public abstract class AWSCredentials
	{
	}

	public class ClientConfig
	{
		public bool LogResponse { get; set; }
	}

	public abstract class AmazonWebServiceRequest
	{
	}

	public class AmazonWebServiceResponse
	{
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

	public class AmazonServiceResult<TRequest, TResponse>
	{
		internal AmazonServiceResult(TResponse response, Exception exception)
		{
			Response = response;
			Exception = exception;
		}

		public TResponse Response { get; private set; }

		public Exception Exception { get; private set; }
	}
}
