//stand-in for the JsonFx library's JsonReader: hands on to System.Text.Json, public fields included
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, Options);
		}
	}
}
