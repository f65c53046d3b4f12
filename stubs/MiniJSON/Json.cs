// Stand-in for the MiniJSON library (MiniJSON.Json and Facebook.MiniJSON.Json): Deserialize parses with Json.NET and gives MiniJSON's types.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		// Dictionary<string,object>, List<object>, string, long, double, bool or null; null on bad JSON.
		public static object Deserialize(string json)
		{
			try
			{
				var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
				return Convert(JToken.ReadFrom(reader));
			}
			catch
			{
				return null;
			}
		}

		static object Convert(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				var dict = new Dictionary<string, object>();
				foreach (var property in (JObject)token)
					dict[property.Key] = Convert(property.Value);
				return dict;
			case JTokenType.Array:
				var list = new List<object>();
				foreach (var item in token)
					list.Add(Convert(item));
				return list;
			case JTokenType.Integer:
				return token.ToObject<long>();
			case JTokenType.Float:
				return token.ToObject<double>();
			case JTokenType.Boolean:
				return token.ToObject<bool>();
			case JTokenType.Null:
				return null;
			default:
				return token.ToString();
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return global::MiniJSON.Json.Deserialize(json);
		}
	}
}
