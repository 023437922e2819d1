/*
 * Maps one direct-message JSON object to properties for Json.NET. Opt-in mode means only members
 * marked JsonProperty are read or written, and any other JSON field is ignored.
 */
using Newtonsoft.Json;
namespace GALDENOR.Open.Api.Model
{
	[JsonObject(MemberSerialization.OptIn)]
	public class DirectMessage
	{
		#region Id
		[JsonProperty("id")]
		public string Id { get; set; }
		#endregion

		#region Sender
		/// <summary>
		/// Sender and Recipient are nested JSON objects that deserialize into Users.
		/// </summary>
		[JsonProperty("sender")]
		public Users Sender { get; set; }
		#endregion

		#region Text
		[JsonProperty("text")]
		public string Text { get; set; }
		#endregion

		#region CreatedAt
		[JsonProperty("created_at")]
		public string CreatedAt { get; set; }
		#endregion

		#region RecipientID
		/// <summary>
		/// Bound to recipient_id but referenced in code as ReciptientId, so callers must use that
		/// spelling.
		/// </summary>
		[JsonProperty("recipient_id")]
		public string ReciptientId { get; set; }
		#endregion

		#region SenderID
		[JsonProperty("sender_id")]
		public string SenderId { get; set; }
		#endregion

		#region SenderScreenName
		[JsonProperty("sender_screen_name")]
		public string SenderScreenName { get; set; }
		#endregion
		#region RecipientScreenName
		[JsonProperty("recipient_screen_name")]
		public string RecipientScreenName { get; set; }
		#endregion

		#region Recipient
		[JsonProperty("recipient")]
		public Users Recipient { get; set; }
		#endregion

		#region FollowedBy
		/// <summary>
		/// If the JSON has no followed_by value, FollowedBy stays false.
		/// </summary>
		[JsonProperty("followed_by")]
		public bool FollowedBy { get; set; }
		#endregion
	}
}
