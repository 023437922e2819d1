/*
 * Maps a JSON object with name, query and url strings for Json.NET; opt-in mode ignores every
 * other JSON field.
 */
using Newtonsoft.Json;

namespace GALDENOR.Open.Api.Model
{
	[JsonObject(MemberSerialization.OptIn)]
	public class   Trend
	{
		#region Name
		[JsonProperty("name")]
		public string Name { get; set; }
		#endregion

		#region Query
		[JsonProperty("query")]
		public string Query { get; set; }
		#endregion

		#region Url
		[JsonProperty("url")]
		public string Url { get; set; }
		#endregion 
	}
}
