// Stand-in for the api.t.163.com microblog service, which is gone. Clients reach it as their
// HTTP proxy (http_proxy=http://127.0.0.1:8163, or WebRequest.DefaultWebProxy), so the SDK's
// URLs stay as they are. It keeps everything in memory. Sign-in is a plain stand-in: an account
// is made the first time its screen name signs in, with no password.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.WebUtilities;

namespace ApiStandIn;

public static class StandIn
{
    /// <summary>
    /// Builds the stand-in; "--urls http://127.0.0.1:8163" sets where it listens.
    /// </summary>
    public static WebApplication Create(params string[] args)
    {
        var builder = WebApplication.CreateSlimBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.Run(new Service().HandleAsync);
        return app;
    }

    public static void Main(string[] args) => Create(args).Run();
}

/// <summary>
/// An error reply: its status code and the message of its {error} body.
/// </summary>
class ApiError(int status, string message) : Exception(message)
{
    public int Status { get; } = status;
}

/// <summary>
/// What a reply carries other than JSON: plain text, a page, a redirect or a picture.
/// </summary>
record Reply(int Status, string ContentType, byte[] Body, string Location = null)
{
    public static Reply Text(string text, string type = "text/plain", int status = 200) =>
        new(status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
}

/// <summary>
/// One request: its arguments from the query and the form body, and the account it acts for.
/// </summary>
class Call
{
    public string Path;
    public Dictionary<string, string> Args = new();
    public Dictionary<string, string> OAuth = new();
    public string ContentType;
    public byte[] Body;
    public Account Me;

    public string Arg(string name) => Args.TryGetValue(name, out var v) && v != "" ? v : null;

    public int Int(string name, int otherwise) => int.TryParse(Arg(name), out var v) ? v : otherwise;

    public double Double(string name) =>
        double.TryParse(Arg(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;

    public long? Id(string name) => long.TryParse(Arg(name), out var v) ? v : null;

    public string Required(string name) => Arg(name) ?? throw new ApiError(400, name + " is required");
}

partial class Service
{
    readonly object gate = new();
    readonly List<(Regex Pattern, Func<Call, Match, object> Handler)> routes = new();

    public async Task HandleAsync(HttpContext http)
    {
        var call = new Call { Path = http.Request.Path.Value ?? "/", ContentType = http.Request.ContentType ?? "" };
        foreach (var q in http.Request.Query)
            call.Args[q.Key] = q.Value.ToString();
        using (var buffer = new MemoryStream())
        {
            await http.Request.Body.CopyToAsync(buffer);
            call.Body = buffer.ToArray();
        }
        if (call.ContentType.StartsWith("application/x-www-form-urlencoded"))
            foreach (var f in QueryHelpers.ParseQuery(Encoding.UTF8.GetString(call.Body)))
                call.Args[f.Key] = f.Value.ToString();
        var header = http.Request.Headers.Authorization.ToString();
        foreach (Match m in Regex.Matches(header, @"(\w+)=""([^""]*)"""))
            call.OAuth[m.Groups[1].Value] = Uri.UnescapeDataString(m.Groups[2].Value);

        object result;
        try
        {
            lock (gate)
                result = Dispatch(call);
        }
        catch (ApiError e)
        {
            result = Reply.Text(JsonSerializer.Serialize(new { error = e.Message, error_code = e.Status, request = call.Path }),
                "application/json", e.Status);
        }
        var reply = result as Reply ?? Reply.Text(JsonSerializer.Serialize(result), "application/json");
        http.Response.StatusCode = reply.Status;
        http.Response.ContentType = reply.ContentType;
        if (reply.Location != null)
            http.Response.Headers.Location = reply.Location;
        await http.Response.Body.WriteAsync(reply.Body);
    }

    void Route(string pattern, Func<Call, Match, object> handler) =>
        routes.Add((new Regex("^" + pattern + "$"), handler));

    object Dispatch(Call call)
    {
        switch (call.Path)
        {
            case "/oauth/request_token": return RequestToken(call);
            case "/oauth/authorize":
            case "/oauth/authenticate": return SignIn(call);
            case "/oauth/access_token": return AccessToken(call);
        }
        var picture = Regex.Match(call.Path, @"^/pictures/(\d+)$");
        if (picture.Success)
        {
            int n = int.Parse(picture.Groups[1].Value);
            if (n >= pictures.Count)
                throw new ApiError(404, "no such picture");
            return new Reply(200, "application/octet-stream", pictures[n]);
        }

        // The public timeline needs no login: a call signed by the consumer alone gets it, for no one.
        if (call.Path != "/statuses/public_timeline.json" || call.OAuth.ContainsKey("oauth_token"))
        {
            // Only the access token's key and the consumer key it was issued to are compared. The
            // oauth_signature, timestamp and nonce, which an OAuth 1.0 server verifies, are never
            // checked, so a call signed with any secret is accepted.
            if (!call.OAuth.TryGetValue("oauth_token", out var key) || !accessTokens.TryGetValue(key, out var token)
                || !call.OAuth.TryGetValue("oauth_consumer_key", out var consumer) || consumer != token.ConsumerKey)
                throw new ApiError(401, "unknown or missing access token");
            call.Me = token.Account;
            call.Me.CountCall();
        }

        foreach (var (pattern, handler) in routes)
        {
            var m = pattern.Match(call.Path);
            if (m.Success)
                return handler(call, m);
        }
        throw new ApiError(404, "no such API: " + call.Path);
    }

    // ---- Sign-in ----

    class Token
    {
        public string Key = NewKey(), Secret = NewKey() + NewKey(), ConsumerKey, Verifier;
        public Account Account;
    }

    readonly Dictionary<string, Token> requestTokens = new(), accessTokens = new();

    static string NewKey() => Guid.NewGuid().ToString("N").Substring(0, 16);

    static Reply TokenReply(Token t) => Reply.Text("oauth_token=" + t.Key + "&oauth_token_secret=" + t.Secret);

    object RequestToken(Call call)
    {
        // Any non-empty consumer key gets a request token. No consumers are registered and the
        // signature is not checked, whereas under OAuth 1.0 the server verifies the signature with
        // the consumer secret.
        if (!call.OAuth.TryGetValue("oauth_consumer_key", out var consumer) || consumer == "")
            throw new ApiError(401, "oauth_consumer_key is required");
        var token = new Token { ConsumerKey = consumer };
        requestTokens[token.Key] = token;
        return TokenReply(token);
    }

    /// <summary>
    /// GET shows a form asking for the screen name; POST signs that account in and authorizes the
    /// token: authorize shows the verifier, authenticate redirects to oauth_callback with it.
    /// </summary>
    object SignIn(Call call)
    {
        var key = call.Required("oauth_token");
        if (!requestTokens.TryGetValue(key, out var token))
            throw new ApiError(404, "unknown request token");
        var callback = call.Arg("oauth_callback");
        var name = call.Arg("screen_name");
        string problem = null;
        if (name != null && !Regex.IsMatch(name, @"^[\w-]{1,30}$"))
            problem = "帐号只能由 1-30 个字母、数字、汉字、“-”“_”组成";
        else if (name != null)
        {
            token.Account = accounts.FirstOrDefault(a => a.ScreenName == name) ?? NewAccount(name);
            token.Verifier = Random.Shared.Next(100000, 1000000).ToString();
            if (callback == null)
                return Reply.Text(Page("授权成功", $"<p>授权码（PIN）：<strong id=\"oauth_verifier\">{token.Verifier}</strong></p>"), "text/html");
            var location = callback + (callback.Contains('?') ? "&" : "?") + "oauth_token=" + Uri.EscapeDataString(key)
                + "&oauth_verifier=" + token.Verifier;
            return new Reply(302, "text/plain", Array.Empty<byte>(), location);
        }
        var form = $"<form method=\"post\" action=\"{call.Path}\">"
            + $"<input type=\"hidden\" name=\"oauth_token\" value=\"{WebUtility.HtmlEncode(key)}\" />"
            + (callback == null ? "" : $"<input type=\"hidden\" name=\"oauth_callback\" value=\"{WebUtility.HtmlEncode(callback)}\" />")
            + (problem == null ? "" : $"<p class=\"error\">{problem}</p>")
            + "<label>帐号 <input type=\"text\" name=\"screen_name\" /></label> <button type=\"submit\">登录并授权</button></form>";
        return Reply.Text(Page("登录并授权", form), "text/html", problem == null ? 200 : 400);
    }

    static string Page(string title, string body) =>
        $"<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>{title}</title></head><body><h1>{title}</h1>{body}</body></html>";

    object AccessToken(Call call)
    {
        call.OAuth.TryGetValue("oauth_token", out var key);
        call.OAuth.TryGetValue("oauth_verifier", out var verifier);
        // Only the verifier and a signed-in account are checked here. Neither the signature nor
        // whether this call's consumer key matches the request token's is checked, though an OAuth
        // 1.0 server checks both.
        if (key == null || !requestTokens.TryGetValue(key, out var request) || request.Account == null || request.Verifier != verifier)
            throw new ApiError(401, "the request token is not authorized, or the verifier is wrong");
        requestTokens.Remove(key);
        var token = new Token { ConsumerKey = request.ConsumerKey, Account = request.Account };
        accessTokens[token.Key] = token;
        return TokenReply(token);
    }
}
