/*
 * A data-contract token type that passes its token and secret straight to TokenBase.
 */
using System;
using System.Runtime.Serialization;

namespace GALDENOR.Open.Api.Model
{
    [DataContract]
    public class AccessToken : TokenBase
    {
        public AccessToken(String token, String tokenSecret) : base(token, tokenSecret)
        {
        }
    }
}
