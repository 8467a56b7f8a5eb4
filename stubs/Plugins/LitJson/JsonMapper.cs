// Stand-in for LitJson's JsonMapper, lets the project's code run here.
// Reads JSON text with System.Text.Json into a JsonData tree.
using System.Text.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		private static readonly JsonDocumentOptions sOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		// Bad text throws (JsonException), as LitJson throws on it.
		public static JsonData ToObject(string json)
		{
			// This throws System.Text.Json's JsonException, not the LitJson.JsonException that
			// LitJson itself throws.
			using (JsonDocument doc = JsonDocument.Parse(json, sOptions))
			{
				return JsonData.From(doc.RootElement);
			}
		}
	}
}
