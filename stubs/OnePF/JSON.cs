// Stand-in for OpenIAB's OnePF.JSON: a JSON object parsed from text (System.Text.Json) whose fields read as strings.
using System.Collections.Generic;
using System.Text.Json;

namespace OnePF
{
	public class JSON
	{
		readonly Dictionary<string, JsonElement> fields;

		/// <summary>Parses a JSON object; text that is not one gives an object without fields.</summary>
		public JSON(string json)
		{
			try { fields = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json); }
			catch (JsonException) { }
			fields = fields ?? new Dictionary<string, JsonElement>();
		}

		/// <summary>The field as a string: a string's value, other values as JSON text, "" when absent or null.</summary>
		public string ToString(string fieldName)
		{
			JsonElement value;
			if (!fields.TryGetValue(fieldName, out value) || value.ValueKind == JsonValueKind.Null)
				return string.Empty;
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}
	}
}
