/*
 * Builds the OAuth 1.0 Authorization header that the request builders attach to each call.
 * GenerateAuthorizationHeader gathers the oauth_ protocol values, adds the request parameters and
 * any query string found in the URL, and hands them to GenerateSignatureBase. Sign turns that base
 * string into oauth_signature, using a key made from the consumer and token secrets. UrlEncode
 * serves both the base string and the header, and ParseParameters reads a query string back into
 * parameters through the private UrlDecode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GALDENOR.Open.Api.Model;

namespace GALDENOR.Open.Api
{
    /// <summary>
    /// OAuth 1.0 signing (HMAC-SHA1) and the string helpers it needs, shared by every form of the
    /// SDK.
    /// </summary>
    internal static class OAuthUtility
    {
        /// <summary>
        /// 生成 OAuth 授权头
        /// </summary>
        /// <param name="callback">oauth_callback，为空时不发送</param>
        /// <param name="token">RequestToken、AccessToken，或在获取 RequestToken 时为 null</param>
        /// <param name="verifier">授权后得到的 PIN 码，为空时不发送</param>
        /// <param name="parameters">请求参数，参与签名</param>
        internal static string GenerateAuthorizationHeader(string realm, string url, string callback, HttpMethodType type,
            Consumer consumer, TokenBase token = null, string verifier = null, IEnumerable<Parameter> parameters = null)
        {
            var oauth = new List<Parameter>
            {
                new Parameter("oauth_consumer_key", consumer.ConsumerKey),
                new Parameter("oauth_nonce", Guid.NewGuid().ToString("N")),
                new Parameter("oauth_signature_method", "HMAC-SHA1"),
                new Parameter("oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()),
                new Parameter("oauth_version", "1.0")
            };
            if (!string.IsNullOrEmpty(callback))
            {
                oauth.Add(new Parameter("oauth_callback", callback));
            }
            if (token != null)
            {
                oauth.Add(new Parameter("oauth_token", token.Token));
            }
            if (!string.IsNullOrEmpty(verifier))
            {
                oauth.Add(new Parameter("oauth_verifier", verifier));
            }

            // oauth_signature is not in the list yet, so it stays out of the value it signs. The
            // request parameters are signed together with the protocol values.
            var signed = oauth.Concat(parameters ?? Enumerable.Empty<Parameter>()).ToList();
            int query = url.IndexOf('?');
            // A query written into the URL itself must be signed like any other parameter. It is
            // cut from the URL because the base string takes the address without its query.
            if (query >= 0)
            {
                signed.AddRange(url.Substring(query + 1).ParseParameters());
                url = url.Substring(0, query);
            }
            var baseString = GenerateSignatureBase(type == HttpMethodType.Post ? "POST" : "GET", url, signed);
            // Both secrets are encoded and joined by "&". With no token the key still ends in "&",
            // so a consumer secret of "ab" gives the key "ab&".
            var key = consumer.ConsumerSecret.UrlEncode() + "&" + (token == null ? "" : token.TokenSecret.UrlEncode());
            oauth.Add(new Parameter("oauth_signature", Sign(baseString, key)));

            var header = oauth.Select(p => string.Format("{0}=\"{1}\"", p.Key, p.Value.UrlEncode()));
            if (!string.IsNullOrEmpty(realm))
            {
                header = new[] { string.Format("realm=\"{0}\"", realm) }.Concat(header);
            }
            return "OAuth " + string.Join(", ", header.ToArray());
        }

        /// <summary>
        /// 签名基础串：请求方式&amp;地址（不含查询）&amp;按名称、值排序的全部参数，各段分别编码
        /// </summary>
        private static string GenerateSignatureBase(string method, string url, IEnumerable<Parameter> parameters)
        {
            // The scheme and host are lowercased and a default port is dropped, so http on port 80
            // gives no port while port 8080 is kept as ":8080". Query and fragment are left out.
            var uri = new Uri(url);
            var normalizedUrl = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant()
                + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            // Keys and values are encoded before sorting, and the order is ordinal, first by key
            // and then by value for repeated keys. A null value counts as empty.
            var normalizedParameters = string.Join("&", parameters
                .Select(p => new { Key = p.Key.UrlEncode(), Value = (p.Value ?? "").UrlEncode() })
                .OrderBy(p => p.Key, StringComparer.Ordinal)
                .ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value).ToArray());
            // The joined parameter string is encoded once more, so the "&" between pairs becomes
            // %26 and each "=" becomes %3D.
            return method.ToUpperInvariant() + "&" + normalizedUrl.UrlEncode() + "&" + normalizedParameters.UrlEncode();
        }

        /// <summary>
        /// HMAC-SHA1 of the base string, Base64 encoded.
        /// </summary>
        private static string Sign(string baseString, string key)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(baseString)));
            }
        }

        /// <summary>
        /// 把 "a=1&amp;b=2" 解析为参数列表，键和值都解码
        /// </summary>
        internal static List<Parameter> ParseParameters(this string text)
        {
            // Empty pieces are skipped, so "a=1&&b" gives two parameters and "b" gets an empty
            // value. Only the first "=" splits a piece, so "a=b=c" gives "a" the value "b=c".
            return (text ?? "").Split('&')
                .Where(s => s.Length > 0)
                .Select(s =>
                {
                    int eq = s.IndexOf('=');
                    return eq < 0
                        ? new Parameter(UrlDecode(s), string.Empty)
                        : new Parameter(UrlDecode(s.Substring(0, eq)), UrlDecode(s.Substring(eq + 1)));
                })
                .ToList();
        }

        /// <summary>
        /// RFC 3986 编码：除 A-Z a-z 0-9 - . _ ~ 之外，UTF-8 的每个字节都写成 %XX
        /// </summary>
        internal static string UrlEncode(this string text)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(text ?? ""))
            {
                // The test runs on UTF-8 bytes, so every byte of a non-ASCII character is escaped:
                // "é" becomes %C3%A9 and a space becomes %20.
                if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9')
                    || b == '-' || b == '.' || b == '_' || b == '~')
                {
                    sb.Append((char)b);
                }
                else
                {
                    sb.AppendFormat("%{0:X2}", b);
                }
            }
            return sb.ToString();
        }

        private static string UrlDecode(string text)
        {
            // A plus is turned into a space before unescaping, to read form-encoded spaces, so a
            // literal plus must arrive as %2B.
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
