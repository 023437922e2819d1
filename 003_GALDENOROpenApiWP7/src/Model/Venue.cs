/*
 * Maps a JSON venue object to seven string properties for Json.NET, in opt-in mode so only the
 * attributed members are bound.
 */
using Newtonsoft.Json;
namespace GALDENOR.Open.Api.Model
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Venue
	{
		#region Id
		[JsonProperty("id")]
		public string Id { get; set; }
		#endregion

		#region Name
		[JsonProperty("name")]
		public string Name { get; set; }
		#endregion

		#region Address
		[JsonProperty("address")]
		public string Address { get; set; }
		#endregion

		#region City
		[JsonProperty("city")]
		public string City { get; set; }
		#endregion

		#region Province
		[JsonProperty("province")]
		public string Province { get; set; }
		#endregion

		#region State
		[JsonProperty("state")]
		public string State { get; set; }
		#endregion

		#region Coordinates
		/// <summary>
		/// Coordinates stays the raw string from the JSON, so any parsing into numbers is left to
		/// the caller.
		/// </summary>
		[JsonProperty("coordinates")]
		public string Coordinates { get; set; }
		#endregion
	}
}
