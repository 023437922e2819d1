using System.Runtime.Serialization;

namespace GALDENOR.Open.Api.Model
{
	/// <summary>
	/// The token and its secret that RequestToken and AccessToken share; the secret joins the
	/// consumer secret in the key of every signature made with the token.
	/// </summary>
	[DataContract]
	public abstract class TokenBase
	{
		protected TokenBase(string token, string tokenSecret)
		{
			this.Token = token;
			this.TokenSecret = tokenSecret;
		}
		#region Token
		[DataMember]
		public string Token { get; set; }
		#endregion

		#region TokenSecret
		[DataMember]
		public string TokenSecret { get; set; }
		#endregion
	}
}
