/*
 * Checks the OAuth 1.0 HMAC-SHA1 signing and the immutable request builder against values worked
 * out inside the test itself. RfcSignature rebuilds the signature base string by hand. The first
 * test then pulls the nonce and timestamp the library chose out of a generated Authorization
 * header and feeds them back into RfcSignature, because those two values change on every call. The
 * remaining tests cover parsing a query string into parameters, percent-encoding, and builder
 * setters that return new requests.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using GALDENOR.Open.Api.Model;
using Xunit;

namespace GALDENOR.Open.Api.Tests;

/// <summary>
/// The signing and the request builder that every job rests on.
/// </summary>
public class OAuthUtilityTests
{
    /// <summary>
    /// Key and secret pairs of the photos example. RfcSignature hard-codes the same strings, so
    /// changing one here without the other breaks the signature comparison.
    /// </summary>
    static readonly Consumer consumer = new Consumer("dpf43f3p2l4k3l03", "kd24iq12o263ja94");
    static readonly AccessToken token = new AccessToken("nnpp935s01sl7vtp", "pfsferu6ol9j7j98");

    /// <summary>
    /// RFC 5849's request for photos, its base string written out by hand.
    /// </summary>
    static string RfcSignature(string nonce, string timestamp)
    {
        // Parameters must be sorted by name and joined with &. The query parameter (file), the
        // oauth_* fields and the extra parameter (size) all go into one sorted list, and
        // oauth_signature is left out.
        var parameters = "file=vacation.jpg&oauth_consumer_key=dpf43f3p2l4k3l03&oauth_nonce=" + nonce
            + "&oauth_signature_method=HMAC-SHA1&oauth_timestamp=" + timestamp
            + "&oauth_token=nnpp935s01sl7vtp&oauth_version=1.0&size=original";
        // The base string is the method, the encoded URL and the parameter string joined by &. The
        // parameter string is escaped once more here, so its & and = become %26 and %3D.
        var baseString = "GET&http%3A%2F%2Fphotos.example.net%2Fphotos&" + Uri.EscapeDataString(parameters);
        // The HMAC key is the consumer secret, then &, then the token secret.
        using var hmac = new HMACSHA1(Encoding.ASCII.GetBytes("kd24iq12o263ja94&pfsferu6ol9j7j98"));
        return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
    }

    [Fact]
    public void SignsTheMethodUrlAndEveryParameter()
    {
        // Checks the helper on its own first, against a fixed expected value for a known nonce and
        // timestamp, so a later mismatch points at the library rather than the helper.
        Assert.Equal("tR3+Ty81lMeYAr/Fid0kMTYa/WM=", RfcSignature("kllo9940pd9333jh", "1191242096"));

        var header = OAuthUtility.GenerateAuthorizationHeader("Photos", "http://photos.example.net/photos?file=vacation.jpg",
            null, HttpMethodType.Get, consumer, token, null, new[] { new Parameter("size", "original") });
        // Collects each name="value" pair of the header and percent-decodes the value, so the
        // chosen nonce and timestamp can be passed back into RfcSignature.
        var fields = Regex.Matches(header, "(\\w+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => Uri.UnescapeDataString(m.Groups[2].Value));

        Assert.StartsWith("OAuth realm=\"Photos\", ", header);
        Assert.Equal(RfcSignature(fields["oauth_nonce"], fields["oauth_timestamp"]), fields["oauth_signature"]);
        Assert.DoesNotContain("oauth_verifier", header);
        // A verifier field appears only when a verifier is passed. A POST with an empty body still
        // gets a header.
        Assert.Contains("oauth_verifier=\"123456\"", OAuthUtility.GenerateAuthorizationHeader(null, "http://a.b/c", "", HttpMethodType.Post, consumer, token, "123456"));
        // Without an access token, the header has no oauth_token field at all.
        Assert.DoesNotContain("oauth_token", OAuthUtility.GenerateAuthorizationHeader(null, "http://a.b/c", null, HttpMethodType.Get, consumer));
    }

    [Fact]
    public void ParsesAndEncodesParameters()
    {
        // The asserts show the parsing rules. Input order is kept, %XX sequences decode as UTF-8,
        // + becomes a space, %2B stays a literal +, and a name with no = gets an empty value.
        var parsed = "oauth_token=a%2Bb&name=%E4%B8%AD+%E6%96%87&empty".ParseParameters();

        Assert.Equal(new[] { "oauth_token", "name", "empty" }, parsed.Select(p => p.Key));
        Assert.Equal(new[] { "a+b", "中 文", "" }, parsed.Select(p => p.Value));
        // Only - . _ ~ and alphanumerics stay as they are. A space becomes %20 rather than +, hex
        // digits are uppercase, and non-ASCII characters are encoded byte by byte from UTF-8; for
        // example, * becomes %2A.
        Assert.Equal("a%20b%26%3D%2A%2B~-._%E4%B8%AD", "a b&=*+~-._中".UrlEncode());
    }

    [Fact]
    public void BuildsRequestsAsCopies()
    {
        // Each setter returns a new request and leaves the one it was called on unchanged, which
        // the asserts on empty and withUrl check.
        var empty = OAuthRequest.Create(consumer, token);
        var withUrl = empty.SetUrl("http://api.t.163.com/statuses/update.json");
        // Parameters with an empty or null value are dropped, so only status remains.
        var withParameters = withUrl.AddParameter(new Parameter("status", "hi"), new Parameter("vid", ""), new Parameter("lat", null));

        Assert.Null(empty.RequestUrl);
        Assert.Empty(withUrl.Parameters);
        Assert.Equal("status", withParameters.Parameters.Single().Key);
        // The Authorization header is null until CommitRequest signs the request. A request with
        // no URL, or one created with a null consumer, is refused with ArgumentException.
        Assert.Null(withParameters.AuthorizationHeader);
        Assert.StartsWith("OAuth ", withParameters.CommitRequest().AuthorizationHeader);
        Assert.Throws<ArgumentException>(() => empty.CommitRequest());
        Assert.Throws<ArgumentException>(() => OAuthRequest.Create(null, token));
    }
}
