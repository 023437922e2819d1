using System.Net;
using System.Text.RegularExpressions;
using ApiStandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GALDENOR.Open.Api.TestSupport;

/// <summary>
/// The API stand-in, started once in this process on a free loopback port and made every
/// HttpWebRequest's proxy; and its sign-in page, used as a user in a browser would.
/// </summary>
public static class StandInServer
{
    static Lazy<Uri> proxy = new(() => Start(StandIn.Create("--urls", "http://127.0.0.1:0")));
    static int accounts;

    public static Uri Proxy => proxy.Value;

    /// <summary>
    /// Points these helpers at a stand-in that is already running, instead of starting one.
    /// </summary>
    public static void UseRunning(Uri at) => proxy = new Lazy<Uri>(at);

    /// <summary>
    /// Makes the stand-in the proxy of every HttpWebRequest from now on.
    /// </summary>
    public static void Use() => WebRequest.DefaultWebProxy = new WebProxy(Proxy);

    public static string NewScreenName(string prefix) => prefix + Interlocked.Increment(ref accounts);

    /// <summary>
    /// A picture of every byte value, line ends among them.
    /// </summary>
    public static byte[] Picture => Enumerable.Range(0, 256).Select(i => (byte)i).Concat(new byte[] { 13, 10 }).ToArray();

    /// <summary>
    /// What the URL serves, fetched through the stand-in.
    /// </summary>
    public static byte[] Fetch(string url)
    {
        using var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(Proxy) });
        return client.GetByteArrayAsync(url).Result;
    }

    /// <summary>
    /// A listener on a free loopback port that answers every request with 500, noting the HTTP
    /// method of each in methods.
    /// </summary>
    public static Uri Failing(ICollection<string> methods = null)
    {
        var app = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
        app.Run(http => { methods?.Add(http.Request.Method); http.Response.StatusCode = 500; return Task.CompletedTask; });
        return Start(app);
    }

    static Uri Start(WebApplication app)
    {
        app.StartAsync().GetAwaiter().GetResult();
        return new Uri(app.Urls.First());
    }

    /// <summary>
    /// Opens the sign-in page at authorizationUrl, types the screen name and submits it: the reply
    /// shows the verifier (authorize) or redirects to the callback with it (authenticate).
    /// </summary>
    static HttpResponseMessage SignIn(string authorizationUrl, string screenName)
    {
        using var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(Proxy), AllowAutoRedirect = false });
        var page = client.GetStringAsync(authorizationUrl).Result;
        var fields = Regex.Matches(page, "<input type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        fields["screen_name"] = screenName;
        var action = Regex.Match(page, "<form method=\"post\" action=\"([^\"]+)\"").Groups[1].Value;
        return client.PostAsync(new Uri(new Uri(authorizationUrl), action), new FormUrlEncodedContent(fields)).Result;
    }

    /// <summary>
    /// Signs the screen name in and returns the verifier, from the page or from the redirect.
    /// </summary>
    public static string Verifier(string authorizationUrl, string screenName)
    {
        var reply = SignIn(authorizationUrl, screenName);
        var text = reply.Headers.Location?.Query ?? reply.Content.ReadAsStringAsync().Result;
        return Regex.Match(text, "oauth_verifier(?:=|\">)(\\d+)").Groups[1].Value;
    }
}
