using Newtonsoft.Json;

namespace GALDENOR.Open.Api.Model
{
	/// <summary>
	/// The reply of friendships/show: the two accounts, each with its id, screen_name, following
	/// and followed_by as seen from the other.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Friendship
	{
		#region Source
		[JsonProperty("source")]
		public Users Source { get; set; }
		#endregion

		#region Target
		[JsonProperty("target")]
		public Users Target { get; set; }
		#endregion
	}
}
