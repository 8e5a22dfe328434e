// Stand-in for SimpleJSON's JSON.Parse: System.Text.Json reads the text, then it is copied into JSONNode trees.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		// Text that is not JSON gives null.
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					return Build(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static JSONNode Build(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass c = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) c.Add(p.Name, Build(p.Value));
					return c;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement x in e.EnumerateArray()) a.Add(Build(x));
					return a;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Number: return new JSONData(e.GetRawText(), JSONData.Number);
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return new JSONData(null, JSONData.Null);
			}
		}
	}
}
