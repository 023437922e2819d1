/*
 * Another data-contract token type; its constructor forwards token and secret unchanged to
 * TokenBase.
 */
using System.Runtime.Serialization;

namespace GALDENOR.Open.Api.Model
{
    [DataContract]
    public class RequestToken : TokenBase
    {
        public RequestToken(string token, string tokenSecret) : base(token, tokenSecret)
        {
        }
    }
}
