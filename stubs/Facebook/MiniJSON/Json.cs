// Stand-in for the Facebook SDK's MiniJSON writer, for the one call the code makes: a flat dictionary of strings.
using System.Collections.Generic;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static string Serialize(Dictionary<string, string> obj)
		{
			return System.Text.Json.JsonSerializer.Serialize(obj);
		}
	}
}
