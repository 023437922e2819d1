/*
 * Maps one JSON entry holding two integer counts and a nested status object, which Json.NET binds
 * through the opt-in JsonProperty names.
 */
using Newtonsoft.Json;
namespace GALDENOR.Open.Api.Model
{
	[JsonObject(MemberSerialization.OptIn)]
	public class TopRetweets
	{
		#region Count
		[JsonProperty("count")]
		public int Count { get; set; }
		#endregion

		#region RetweetCount
		[JsonProperty("retweet_count")]
		public int RetweetCount { get; set; }
		#endregion

		#region Status
		[JsonProperty("status")]
		public Statues Status { get; set; }
		#endregion
	}
}
