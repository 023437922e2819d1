/*
 * Drives each OAuthService call end to end through its callback style, in which a call takes a
 * success action and a fail action. Wait turns that pair into a blocking result with a 30-second
 * limit, and Json deserializes the ResponseText of the OAuthResponse that the success action gets.
 * SignIn runs the three login steps (request token, access token with a verifier from
 * StandInServer for a fresh screen name, verify credentials) and returns the signed-in service.
 * The tests then use that service's LogonUser and act as one or two users against each other.
 * Parallel runs are turned off for the assembly, and the last test replaces the process-wide
 * Console.Error.
 */
using System.Net;
using GALDENOR.Open.Api.Model;
using GALDENOR.Open.Api.TestSupport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALDENOR.Open.Api.WP7.Tests;

/// <summary>
/// Each job of the callback library (003), through OAuthService against the API stand-in, on the
/// stand-in of the Windows Phone platform.
/// </summary>
public class OAuthServiceTests
{
    /// <summary>
    /// Runs before every test, since xUnit creates a new instance of the class for each test.
    /// </summary>
    public OAuthServiceTests() => StandInServer.Use();

    /// <summary>
    /// Starts the call and waits for what it hands to its action, or throws what reaches fail.
    /// </summary>
    static T Wait<T>(Action<Action<T>, Action<Exception>> call)
    {
        // TrySetResult and TrySetException keep the first outcome, so a call that reports twice,
        // or reports both success and failure, does not throw here.
        var done = new TaskCompletionSource<T>();
        call(r => done.TrySetResult(r), e => done.TrySetException(e));
        // Fails with TimeoutException if neither action runs within 30 seconds, instead of
        // blocking forever.
        if (!done.Task.Wait(TimeSpan.FromSeconds(30)))
            throw new TimeoutException();
        // Result rethrows a failure wrapped in AggregateException, which the last test unwraps.
        return done.Task.Result;
    }

    /// <summary>
    /// For calls whose success action receives an OAuthResponse; its ResponseText holds the JSON
    /// body.
    /// </summary>
    static T Json<T>(Action<Action<OAuthResponse>, Action<Exception>> call) =>
        JsonConvert.DeserializeObject<T>(Wait(call).ResponseText);

    static OAuthService SignIn(string prefix)
    {
        var service = new OAuthService();
        // The string handed to the success action is the authorization URL. StandInServer.Verifier
        // turns that URL and a new screen name into the verifier that GetAccessToken takes.
        var url = Wait<string>((ok, fail) => service.GetRequestToken(new Consumer("key", "secret"), ok));
        Wait<AccessToken>((ok, fail) => service.GetAccessToken(StandInServer.Verifier(url, StandInServer.NewScreenName(prefix)), ok, fail));
        // VerifyCredentials is passed directly because its parameters are already the success and
        // fail pair. After these three steps LogonUser is set, as every test relies on.
        Wait<Users>(service.VerifyCredentials);
        return service;
    }

    [Fact]
    public void SignsInAndKeepsTheAccessToken()
    {
        var alice = SignIn("alice");
        // Building a service from the stored consumer and access token, whether through the
        // constructor or the property setters, gives a working session without logging in again.
        var again = new OAuthService(alice.Consumer, alice.AccessToken);

        Assert.StartsWith("alice", alice.LogonUser.ScreenName);
        Assert.Equal(alice.LogonUser, Wait<Users>(again.VerifyCredentials));
        var restored = new OAuthService { Consumer = alice.Consumer, AccessToken = alice.AccessToken };
        Assert.Equal(alice.LogonUser, Json<Users>((ok, fail) => restored.UserShow(ok, fail, alice.LogonUser.ScreenName)));
    }

    [Fact]
    public void ListsTheTimelines()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        var post = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "hello" }));
        Wait<OAuthResponse>((ok, fail) => bob.FriendshipsCreate(ok, fail, screenName: alice.LogonUser.ScreenName));
        var mention = Json<Statues>((ok, fail) => bob.Update(ok, fail, new Statues { Text = "hi @" + alice.LogonUser.ScreenName }));
        var comment = Json<Statues>((ok, fail) => bob.Reply(ok, fail, post.ID, new Statues { Text = "nice" }));
        Wait<OAuthResponse>((ok, fail) => bob.Retweet(ok, fail, post.ID));

        Assert.Contains(post, Json<List<Statues>>((ok, fail) => alice.GetPublicTimeLine(ok, fail)));
        Assert.Contains(post, Json<List<Statues>>((ok, fail) => bob.GetHomeTimeLine(ok, fail)));
        Assert.Equal(2, Json<List<Statues>>((ok, fail) => alice.GetUserTimeLine(ok, fail, screenName: bob.LogonUser.ScreenName)).Count);
        Assert.Equal(new[] { mention }, Json<List<Statues>>((ok, fail) => alice.GetMentions(ok, fail)));
        // Retweets of me come back as the other user's retweet, so the original post's id is read
        // from the nested retweeted_status.
        Assert.Equal(post.ID, (string)Json<JArray>((ok, fail) => alice.GetRetweetsOfMe(ok, fail)).Single()["retweeted_status"]["id"]);
        Assert.Equal(new[] { comment }, Json<List<Statues>>((ok, fail) => bob.GetCommentsByMe(ok, fail)));
        Assert.Equal(new[] { comment }, Json<List<Statues>>((ok, fail) => alice.GetCommentsToMe(ok, fail)));
        // A count of 201 is refused with ArgumentException thrown by the call itself, so the null
        // actions are never needed.
        Assert.Throws<ArgumentException>(() => alice.GetMentions(null, null, 201));
    }

    [Fact]
    public void PostsCommentsRetweetsAndDeletesAStatus()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        var post = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "第一条" }));
        Wait<OAuthResponse>((ok, fail) => bob.Reply(ok, fail, post.ID, new Statues { Text = "a comment" }));
        var retweet = Json<Statues>((ok, fail) => bob.Retweet(ok, fail, post.ID));

        // The count is 1 after one retweet; the comment added with Reply does not change it.
        Assert.Equal(1, Json<Statues>((ok, fail) => alice.Show(ok, fail, post.ID)).RetweetCount);
        Assert.Equal("a comment", Json<List<Statues>>((ok, fail) => alice.Comments(ok, fail, post.ID)).Single().Text);
        Assert.Equal(new[] { retweet }, Json<List<Statues>>((ok, fail) => alice.GetRetweets(ok, fail, post.ID)));
        Assert.Equal(new[] { retweet }, Json<List<Statues>>((ok, fail) => alice.GetRetweetedBy(ok, fail, post.ID)));
        // Destroy answers with the deleted status, which equals the original post.
        Assert.Equal(post, Json<Statues>((ok, fail) => alice.Destroy(ok, fail, post.ID)));
    }

    [Fact]
    public void UploadsPictures()
    {
        var alice = SignIn("alice");

        // Upload takes a file name, the picture bytes and a status text. The posted text is that
        // text followed by the picture's URL.
        var status = Json<Statues>((ok, fail) => alice.Upload(ok, fail, "a.png", StandInServer.Picture, "look: "));
        var user = Json<Users>((ok, fail) => alice.UpdateProfileImage(ok, fail, "a.png", StandInServer.Picture));

        Assert.StartsWith("look: http://api.t.163.com/pictures/", status.Text);
        // Substring(6) removes the six characters of "look: ", leaving the picture URL, which is
        // fetched and compared byte for byte with what was uploaded.
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(status.Text.Substring(6)));
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(user.ProfileImageUrl));
    }

    [Fact]
    public void FollowsAndUnfollowsPeople()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        string aliceName = alice.LogonUser.ScreenName, bobName = bob.LogonUser.ScreenName;

        Assert.Equal(bob.LogonUser, Json<Users>((ok, fail) => alice.UserShow(ok, fail, bobName)));
        // Suggestions, Friends, Followers and SuggestionsIFollowers return users inside an object
        // under "users", so these read that array instead of a plain list.
        Assert.Contains(bob.LogonUser, Json<JObject>((ok, fail) => alice.Suggestions(ok, fail))["users"].ToObject<List<Users>>());
        Assert.True(Json<Users>((ok, fail) => alice.FriendshipsCreate(ok, fail, screenName: bobName)).Following);
        Assert.Contains(bob.LogonUser, Json<JObject>((ok, fail) => alice.Friends(ok, fail))["users"].ToObject<List<Users>>());
        Assert.Contains(alice.LogonUser, Json<JObject>((ok, fail) => bob.Followers(ok, fail))["users"].ToObject<List<Users>>());
        Assert.Contains(alice.LogonUser, Json<JObject>((ok, fail) => bob.SuggestionsIFollowers(ok, fail, "1"))["users"].ToObject<List<Users>>());
        Assert.True(Json<Friendship>((ok, fail) => bob.FriendshipsShow(ok, fail, targetScreenName: aliceName)).Target.Following);
        // FriendshipsShow with neither a target id nor a target screen name throws
        // ArgumentNullException synchronously.
        Assert.Throws<ArgumentNullException>(() => bob.FriendshipsShow(null, null));
        Assert.False(Json<Users>((ok, fail) => alice.FriendshipsDestroy(ok, fail, screenName: bobName)).Following);
    }

    [Fact]
    public void SendsAndDeletesDirectMessages()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");

        var message = Json<DirectMessage>((ok, fail) => alice.DirectMessageNew(ok, fail, bob.LogonUser.ScreenName, "悄悄话"));

        // The recipient's inbox holds exactly one message, and its Chinese text comes back
        // unchanged.
        Assert.Equal("悄悄话", Json<List<DirectMessage>>((ok, fail) => bob.DirectMessages(ok, fail)).Single().Text);
        Assert.Equal(message.Id, Json<List<DirectMessage>>((ok, fail) => alice.DirectMessageSent(ok, fail)).Single().Id);
        Wait<OAuthResponse>((ok, fail) => bob.DirectMessageDestory(ok, fail, message.Id));
        // After the recipient deletes the message, the inbox is empty.
        Assert.Empty(Json<List<DirectMessage>>((ok, fail) => bob.DirectMessages(ok, fail)));
    }

    [Fact]
    public void KeepsFavorites()
    {
        var alice = SignIn("alice");
        var post = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "keep me" }));

        Assert.True(Json<Statues>((ok, fail) => alice.FavoritesCreate(ok, fail, post.ID)).Favorited);
        // Favorites is asked by the user's ID rather than by screen name.
        Assert.Equal(new[] { post }, Json<List<Statues>>((ok, fail) => alice.Favorites(ok, fail, alice.LogonUser.ID)));
        Assert.False(Json<Statues>((ok, fail) => alice.FavoritesDestroy(ok, fail, post.ID)).Favorited);
    }

    [Fact]
    public void BlocksPeople()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob").LogonUser.ScreenName;

        Assert.True(Json<Users>((ok, fail) => alice.BlocksCreate(ok, fail, screenName: bob)).Blocking);
        Assert.True(Json<Users>((ok, fail) => alice.BlocksExits(ok, fail, screenName: bob)).Blocking);
        Assert.Equal(bob, Json<List<Users>>((ok, fail) => alice.Blocking(ok, fail)).Single().ScreenName);
        Assert.False(Json<Users>((ok, fail) => alice.BlocksDestroy(ok, fail, screenName: bob)).Blocking);
    }

    [Fact]
    public void ManagesTheAccount()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        // The direct message sent here is what makes the direct_messages count that Latest reports
        // equal 1.
        Wait<OAuthResponse>((ok, fail) => bob.DirectMessageNew(ok, fail, alice.LogonUser.ScreenName, "hi"));

        // Activate answers with the account object, whose id must match the signed-in user.
        Assert.Equal(alice.LogonUser.ID, (string)Json<JObject>((ok, fail) => alice.Activate(ok, fail, "nick_name", "张三", "13800138000", "11010519491231002X"))["id"]);
        Assert.Equal("about me", Json<Users>((ok, fail) => alice.UpdateProfile(ok, fail, description: "about me")).Description);
        Assert.Equal(1000, (int)Json<JObject>((ok, fail) => alice.RateLimitStatus(ok, fail))["hourly_limit"]);
        Assert.Equal(1, (int)Json<JObject>((ok, fail) => alice.Latest(ok, fail))["direct_messages"]);
    }

    [Fact]
    public void Searches()
    {
        // The screen-name prefix is also the word SearchUser looks for.
        var alice = SignIn("finder");
        var post = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "wp7 findable" }));

        // Search wraps its results in an object under "statuses", while SearchStatus and
        // SearchUser return plain lists.
        Assert.Equal(post.ID, (string)Json<JObject>((ok, fail) => alice.Search(ok, fail, "wp7 findable"))["statuses"][0]["id"]);
        Assert.Equal(new[] { post }, Json<List<Statues>>((ok, fail) => alice.SearchStatus(ok, fail, "wp7 findable")));
        Assert.Contains(alice.LogonUser, Json<List<Users>>((ok, fail) => alice.SearchUser(ok, fail, "finder")));
    }

    [Fact]
    public void FindsPlacesAndTheirStatuses()
    {
        var alice = SignIn("alice");

        // The query must match exactly one venue; Single fails otherwise.
        var venue = Json<JObject>((ok, fail) => alice.GetVenues(ok, fail, 1, "外滩"))["venues"].ToObject<List<Venue>>().Single();
        var here = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "on the bund" }, vid: venue.Id));

        Assert.Equal("31.2400,121.4900", venue.Coordinates);
        Assert.Contains(here, Json<List<Statues>>((ok, fail) => alice.LocationTimeLine(ok, fail, vid: venue.Id)));
        // Coordinates slightly off the venue's 31.2400,121.4900 still find the status posted with
        // its vid.
        Assert.Contains(here, Json<List<Statues>>((ok, fail) => alice.LocationTimeLine(ok, fail, lat: 31.241, longGeo: 121.491)));
    }

    [Fact]
    public void RanksTrendsAndTopRetweets()
    {
        var alice = SignIn("alice");
        // A fresh name keeps this topic apart from topics posted by other runs. Wrapped in # on
        // both sides, it is expected back among the recommended trends.
        var topic = StandInServer.NewScreenName("wp7topic");
        Wait<OAuthResponse>((ok, fail) => alice.Update(ok, fail, new Statues { Text = $"#{topic}#" }));
        var post = Json<Statues>((ok, fail) => alice.Update(ok, fail, new Statues { Text = "retweet me" }));
        // The post is retweeted 30 times so that TopRetweets with oneWeek and 1 returns this post
        // alone.
        for (int i = 0; i < 30; i++)
            Wait<OAuthResponse>((ok, fail) => alice.Retweet(ok, fail, post.ID));

        Assert.Contains(topic, Json<JObject>((ok, fail) => alice.TrendsRecommended(ok, fail))["trends"].Select(t => (string)t["name"]));
        Assert.Equal(post, Json<List<TopRetweets>>((ok, fail) => alice.TopRetweets(ok, fail, "oneWeek", 1)).Single().Status);
    }

    [Fact]
    public void HandsARefusedCallToFailOrElseToTheMessageBox()
    {
        var alice = SignIn("alice");
        var error = new StringWriter();
        // Error output is captured so the test can see where a call with no fail action reports
        // its error.
        Console.SetError(error);

        // With a fail action, the refusal reaches Wait, whose Result wraps it in
        // AggregateException. The inner WebException carries the 404 response.
        var refused = Assert.Throws<AggregateException>(() => Wait<OAuthResponse>((ok, fail) => alice.Show(ok, fail, "404404")));
        // The same call with a null fail action reports to Console.Error instead. The loop waits
        // up to 300 × 100 ms = 30 s for any text to appear.
        alice.Show(r => { }, null, "404404");
        for (int i = 0; i < 300 && error.ToString() == ""; i++)
            Thread.Sleep(100);

        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)((WebException)refused.InnerException).Response).StatusCode);
        Assert.Contains("404", error.ToString());
    }
}
