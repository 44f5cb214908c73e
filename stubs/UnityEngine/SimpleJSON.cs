// Stand-in for the SimpleJSON library: JSON.Parse and reading a node's members and value, on System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonElement _element;

		public JSONNode(JsonElement element)
		{
			_element = element;
		}

		/// <summary>
		/// Read-only here; SimpleJSON's indexer also sets members.
		/// </summary>
		public JSONNode this[string key]
		{
			get
			{
				JsonElement member;
				return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out member) ? new JSONNode(member) : new JSONNode(default(JsonElement));
			}
		}

		public string Value
		{
			get
			{
				switch (_element.ValueKind)
				{
					case JsonValueKind.String:
						return _element.GetString();
					case JsonValueKind.Undefined:
					case JsonValueKind.Null:
						return string.Empty;
					default:
						return _element.GetRawText();
				}
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement.Clone());
		}
	}
}
