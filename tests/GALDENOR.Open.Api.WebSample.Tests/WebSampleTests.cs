/*
 * Starts the web sample with its serve.sh script once for the whole test class and drives it
 * through Browser as a user would. ServedSample finds the repository root by walking up from the
 * test binaries until the solution file appears. It then launches the script, drains the script's
 * output, and polls until the sample page loads and the API port answers 401; on dispose it kills
 * the whole process tree. Each test signs in with the login button and the authenticate form, then
 * posts text or a picture, or reads the home page, and checks the rendered HTML.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using GALDENOR.Open.Api.Model;
using GALDENOR.Open.Api.TestSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALDENOR.Open.Api.WebSample.Tests;

/// <summary>
/// The web sample as the README starts it (serve.sh): the API stand-in on 127.0.0.1:8163 and the
/// sample on 127.0.0.1:3765, stopped when the tests end.
/// </summary>
public sealed class ServedSample : IDisposable
{
    /// <summary>
    /// The bash process running serve.sh. Dispose kills it together with its child processes.
    /// </summary>
    readonly Process serve;

    public ServedSample()
    {
        var root = AppContext.BaseDirectory;
        // Steps up one directory at a time. TrimEnd('/') makes GetDirectoryName go to the parent
        // rather than only strip a trailing slash.
        while (!File.Exists(Path.Combine(root, "GALDENOR.Open.Api.slnx")))
            root = Path.GetDirectoryName(root.TrimEnd('/'));
        serve = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "002_GALDENOROpenApiWebSample", "serve.sh"))
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true
        });
        // The output is redirected and read with empty handlers so the script's pipes keep
        // draining and it does not stall on a full buffer.
        serve.OutputDataReceived += (s, e) => { };
        serve.ErrorDataReceived += (s, e) => { };
        serve.BeginOutputReadLine();
        serve.BeginErrorReadLine();

        // StandInServer.UseRunning is given the API port that the script serves.
        StandInServer.UseRunning(new Uri("http://127.0.0.1:8163"));
        using var client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(60) };
        // Polls once a second. The API port counts as ready when a GET without a signature gets
        // 401 Unauthorized.
        for (var until = DateTime.UtcNow.AddMinutes(5); ; Thread.Sleep(1000))
        {
            try
            {
                // Connection errors arrive wrapped in AggregateException from Result. They are
                // swallowed only while the five minutes last and the script is still alive; after
                // that they escape and fail the fixture.
                if (client.GetAsync("http://127.0.0.1:3765/Default.aspx").Result.IsSuccessStatusCode
                    && client.GetAsync("http://127.0.0.1:8163/").Result.StatusCode == HttpStatusCode.Unauthorized)
                    break;
            }
            catch (AggregateException) when (DateTime.UtcNow < until && !serve.HasExited)
            {
            }
        }
    }

    public void Dispose() => serve.Kill(entireProcessTree: true);
}

/// <summary>
/// Each job of the web sample, as a user in a browser does it.
/// </summary>
public class WebSampleTests : IClassFixture<ServedSample>
{
    const string Home = "http://localhost:3765/Default.aspx";

    static Browser SignIn(string screenName)
    {
        var browser = new Browser().Open(Home);
        // The button's field name is read from the page. Posting it with its caption triggers the
        // login postback, which redirects to the authenticate page.
        browser.Submit(new() { [browser.Name("BtnLogin")] = "登录" });
        Assert.StartsWith("http://api.t.163.com/oauth/authenticate", browser.Address.ToString());
        // screen_name is the field of the authenticate form. Submitting it signs in and redirects
        // back to the home page with a query string, which is why only the path is compared.
        browser.Submit(new() { ["screen_name"] = screenName });
        Assert.Equal(Home, browser.Address.GetLeftPart(UriPartial.Path));
        // Reopens the page without the query so the browser sits on the plain home page.
        return browser.Open(Home);
    }

    /// <summary>
    /// Fills the status box and presses the send button. For a file, only its name and bytes are
    /// used and the field becomes the upload control's rendered name, so callers pass an empty
    /// first item.
    /// </summary>
    static Browser Post(Browser browser, string text, (string, string, byte[])? file = null) =>
        browser.Submit(new() { [browser.Name("txtStatues")] = text, [browser.Name("BtnUpdate")] = "发送" },
            file is var (_, fileName, bytes) ? (browser.Name("FileUpload1"), fileName, bytes) : null);

    [Fact]
    public void SignsInWithTheButton()
    {
        var name = StandInServer.NewScreenName("web");

        var browser = SignIn(name);

        Assert.Contains(name, browser.Page);
        // Once signed in, the page has no login button, so Name finds no match and returns an
        // empty string.
        Assert.Equal("", browser.Name("BtnLogin"));
    }

    [Fact]
    public void ShowsTheHomeTimeline()
    {
        var name = StandInServer.NewScreenName("web");
        var browser = SignIn(name);
        // A second session for the same screen name posts directly through the synchronous
        // OAuthService calls. The text then shows on the page only if the home timeline is read
        // back from the server.
        StandInServer.Use();
        var elsewhere = new OAuthService("key", "secret");
        elsewhere.GetRequestToken();
        elsewhere.GetAccessToken(StandInServer.Verifier(elsewhere.GetAuthorizationURL(), name));
        elsewhere.VerifyCredentials();
        elsewhere.Update(new Statues { Text = "posted elsewhere" });

        Assert.Contains("<td>posted elsewhere</td>", browser.Open(Home).Page);
    }

    [Fact]
    public void PostsAStatus()
    {
        var browser = SignIn(StandInServer.NewScreenName("web"));

        Post(browser, "hello from the page");

        Assert.Contains("<td>hello from the page</td>", browser.Page);
    }

    [Fact]
    public void PostsAPicture()
    {
        var browser = SignIn(StandInServer.NewScreenName("web"));

        Post(browser, "with a picture", ("", "a.png", StandInServer.Picture));

        // The cell holds the status text, two spaces, then the picture URL, which the group
        // captures.
        var url = Regex.Match(browser.Page, "<td>with a picture  (http://api.t.163.com/pictures/\\d+)</td>").Groups[1].Value;
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(url));
    }

    [Fact]
    public void ShowsWhyALongStatusIsRefused()
    {
        var browser = SignIn(StandInServer.NewScreenName("web"));

        // A 164-character status is expected to be refused, with the reason written into the
        // txtMsg text area that the assert checks.
        Post(browser, new string('x', 164));

        Assert.Matches("<textarea[^>]*txtMsg[^>]*>[^<]*163", browser.Page);
    }
}
