// Stand-in for the Facebook SDK's Utilities helper that AccessToken uses.
using System;

namespace Facebook.Unity
{
	internal static class Utilities
	{
		/// <summary>
		/// Whole seconds since 1970-01-01 (Unix time).
		/// </summary>
		public static long TotalSeconds(DateTime dateTime)
		{
			return (long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
		}
	}
}
