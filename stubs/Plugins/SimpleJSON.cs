// Stand-in for the SimpleJSON library (JSON.Parse, JSONNode indexer, Value, Childs), parsing with
// System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonNode node;

		public JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string key]
		{
			get
			{
				return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode v) ? v : null);
			}
		}

		public string Value
		{
			get
			{
				if (node is JsonValue v)
				{
					return v.TryGetValue(out string s) ? s : v.ToJsonString();
				}
				// An array or object gives its JSON text here; SimpleJSON gives an empty string.
				return node == null ? "" : node.ToJsonString();
			}
		}

		public IEnumerable<JSONNode> Childs
		{
			get
			{
				if (node is JsonArray a)
				{
					return a.Select(n => new JSONNode(n));
				}
				if (node is JsonObject o)
				{
					return o.Select(p => new JSONNode(p.Value));
				}
				return Enumerable.Empty<JSONNode>();
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonNode.Parse(text));
		}
	}
}
