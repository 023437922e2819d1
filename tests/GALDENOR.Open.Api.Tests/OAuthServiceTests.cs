using System.Net;
using GALDENOR.Open.Api.Model;
using GALDENOR.Open.Api.TestSupport;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALDENOR.Open.Api.Tests;

/// <summary>
/// Each job of the synchronous library (001), through OAuthService against the API stand-in.
/// </summary>
public class OAuthServiceTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before every test and before any proxy the
    /// test sets.
    /// </summary>
    public OAuthServiceTests() => StandInServer.Use();

    static OAuthService SignIn(string prefix, string callback = null)
    {
        var service = new OAuthService("key", "secret");
        service.GetRequestToken();
        var url = callback == null ? service.GetAuthorizationURL() : service.GetAuthorizationURL(callback);
        service.GetAccessToken(StandInServer.Verifier(url, StandInServer.NewScreenName(prefix)));
        service.VerifyCredentials();
        return service;
    }

    [Fact]
    public void SignsInThroughEitherAuthorizationUrl()
    {
        var byPin = SignIn("pin");
        var byCallback = SignIn("callback", "http://localhost/back");

        Assert.StartsWith("pin", byPin.LogonUser.ScreenName);
        Assert.StartsWith("callback", byCallback.VerifyCredentials().ScreenName);
        var methods = new List<string>();
        // The Failing proxy is expected to record each request method into the list. Both calls
        // must throw, and the list must read POST, POST, showing the method choice reached both
        // token calls.
        WebRequest.DefaultWebProxy = new WebProxy(StandInServer.Failing(methods));
        Assert.Throws<WebException>(() => new OAuthService("key", "secret").GetRequestToken(HttpMethodType.Post));
        Assert.Throws<WebException>(() => byPin.GetAccessToken("123456", HttpMethodType.Post));
        Assert.Equal(new[] { "POST", "POST" }, methods);
    }

    [Fact]
    public void ListsTheTimelines()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        var post = alice.Update(new Statues { Text = "hello" });
        // Only bob follows alice, so her post reaches his home timeline but his mention does not
        // reach hers.
        bob.FriendshipsCreate(screenName: alice.LogonUser.ScreenName);
        var mention = bob.Update(new Statues { Text = "hi @" + alice.LogonUser.ScreenName });
        var comment = bob.Reply(post.ID, new Statues { Text = "nice" });
        bob.Retweet(post.ID);

        Assert.Contains(post, alice.GetPublicTimeLine());
        Assert.Contains(post, new OAuthService("key", "secret").GetPublicTimeLine());
        Assert.Equal(alice.LogonUser.ScreenName, bob.GetHomeTimeLine(trimUser: false).Single(s => s.ID == post.ID).User.ScreenName);
        Assert.DoesNotContain(mention, alice.GetHomeTimeLine());
        // Of bob's mention, comment and retweet, only two are expected in his user timeline.
        Assert.Equal(2, alice.GetUserTimeLine(screenName: bob.LogonUser.ScreenName).Count);
        // The comment on alice's post and the retweet of it are not expected among her mentions;
        // only the @ status is.
        Assert.Equal(new[] { mention }, alice.GetMentions());
        Assert.Equal(new[] { post }, alice.GetRetweetsOfMe());
        Assert.Equal(new[] { comment }, bob.GetCommentsByMe());
        Assert.Equal("nice", alice.GetCommentsToMe().Single().Text);
        // A count of 201 is expected to be refused with ArgumentException.
        Assert.Throws<ArgumentException>(() => alice.GetHomeTimeLine(count: 201));
    }

    [Fact]
    public void PostsCommentsRetweetsAndDeletesAStatus()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        var post = alice.Update(new Statues { Text = "第一条 & more" });
        bob.Reply(post.ID, new Statues { Text = "a comment" });
        var retweet = bob.Retweet(post.ID);

        Assert.Equal("第一条 & more", alice.Show(post.ID).Text);
        Assert.Equal(1, alice.Show(post.ID).RetweetCount);
        Assert.Equal("a comment", alice.Comments(post.ID).Single().Text);
        Assert.Equal(post.ID, retweet.InReplyToStatusID);
        Assert.Equal(new[] { retweet }, alice.GetRetweets(post.ID));
        Assert.Equal(bob.LogonUser.ScreenName, alice.GetRetweetedBy(post.ID).Single().User.ScreenName);
        Assert.Equal(post, alice.Destroy(post.ID));
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)Assert.Throws<WebException>(() => alice.Show(post.ID)).Response).StatusCode);
    }

    [Fact]
    public void UploadsPictures()
    {
        var alice = SignIn("alice");
        // Both UpdateProfileImage and the path overload of Upload read the picture from a file, so
        // its bytes are written to a temporary one first.
        var path = Path.GetTempFileName();
        File.WriteAllBytes(path, StandInServer.Picture);

        var fromBytes = alice.Upload("a.png", StandInServer.Picture, "with bytes");
        var fromFile = alice.Upload(path, "with a file");
        var user = alice.UpdateProfileImage(path);

        Assert.StartsWith("with bytes  http://api.t.163.com/pictures/", fromBytes.Text);
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(fromBytes.Text.Split("  ")[1]));
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(fromFile.Text.Split("  ")[1]));
        Assert.Equal(StandInServer.Picture, StandInServer.Fetch(user.ProfileImageUrl));
    }

    [Fact]
    public void FollowsAndUnfollowsPeople()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        string aliceName = alice.LogonUser.ScreenName, bobName = bob.LogonUser.ScreenName;

        Assert.Equal(bob.LogonUser, alice.UserShow(bobName));
        Assert.Contains(bob.LogonUser, alice.Suggestions());
        Assert.True(alice.FriendshipsCreate(screenName: bobName).Following);
        // Friends and Followers with no arguments are expected to list the signed-in account's own
        // relations.
        Assert.Contains(bob.LogonUser, alice.Friends());
        Assert.Contains(alice.LogonUser, bob.Followers());
        Assert.Contains(alice.LogonUser, bob.SuggestionsIFollowers("1"));
        Assert.DoesNotContain(bob.LogonUser, alice.Suggestions());
        // Bob is the source, so Source.FollowedBy is true because alice follows him, and
        // Source.Following is false because he does not follow her.
        var friendship = bob.FriendshipsShow(targetScreenName: aliceName);
        Assert.True(friendship.Source.FollowedBy);
        Assert.False(friendship.Source.Following);
        // With neither target given, the call is expected to throw ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => bob.FriendshipsShow());
        alice.FriendshipsDestroy(screenName: bobName);
        // Bob was her only friend, so the list is empty after the unfollow.
        Assert.Empty(alice.Friends());
    }

    [Fact]
    public void SendsAndDeletesDirectMessages()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");

        var message = alice.DirectMessageNew(bob.LogonUser.ScreenName, "悄悄话");

        Assert.Equal(bob.LogonUser.ID, message.ReciptientId);
        Assert.Equal("悄悄话", bob.DirectMessages().Single().Text);
        Assert.Equal(message.Id, alice.DirectMessageSent().Single().Id);
        // The recipient deletes the message and gets it back, which leaves his inbox empty.
        Assert.Equal(message.Id, bob.DirectMessageDestory(message.Id).Id);
        Assert.Empty(bob.DirectMessages());
    }

    [Fact]
    public void KeepsFavorites()
    {
        var alice = SignIn("alice");
        var post = alice.Update(new Statues { Text = "keep me" });

        // Each favorite call returns the status with Favorited set to its state after that call.
        Assert.True(alice.FavoritesCreate(post.ID).Favorited);
        Assert.Equal(new[] { post }, alice.Favorites(alice.LogonUser.ID));
        Assert.False(alice.FavoritesDestroy(post.ID).Favorited);
        Assert.Empty(alice.Favorites(alice.LogonUser.ID));
    }

    [Fact]
    public void BlocksPeople()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob").LogonUser.ScreenName;

        // Each block call returns the user with Blocking showing the state after that call;
        // BlocksExits only reads it.
        Assert.True(alice.BlocksCreate(screenName: bob).Blocking);
        Assert.True(alice.BlocksExits(screenName: bob).Blocking);
        Assert.Equal(bob, alice.Blocking().Single().ScreenName);
        Assert.False(alice.BlocksDestroy(screenName: bob).Blocking);
        Assert.Empty(alice.Blocking());
    }

    [Fact]
    public void ManagesTheAccount()
    {
        var alice = SignIn("alice");
        var bob = SignIn("bob");
        // Gives alice one unread mention for the Latest checks below.
        bob.Update(new Statues { Text = "@" + alice.LogonUser.ScreenName + " look" });

        Assert.Equal(alice.LogonUser.ID, alice.Activate("nick_name", "张三", "13800138000", "11010519491231002X"));
        // Only the phone number differs from the accepted call, and this short number is expected
        // to fail with 400.
        Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)Assert.Throws<WebException>(
            () => alice.Activate("nick_name", "张三", "12345", "11010519491231002X")).Response).StatusCode);
        var user = alice.UpdateProfile(description: "about me", realName: "李四");
        Assert.Equal("about me", user.Description);
        Assert.Equal("李四", user.RealName);
        Assert.True((int)JObject.Parse(alice.RateLimitStatus())["remaining_hits"] < 1000);
        // Listing mentions moves alice's LastRead mark past bob's status, so the unread count
        // drops from 1 to 0.
        Assert.Equal(1, (int)JObject.Parse(alice.Latest())["mentions"]);
        alice.GetMentions();
        Assert.Equal(0, (int)JObject.Parse(alice.Latest())["mentions"]);
    }

    [Fact]
    public void Searches()
    {
        var alice = SignIn("searcher");
        var post = alice.Update(new Statues { Text = "findable words" });

        // Search returns raw JSON, and the new post is expected first in statuses, with its id
        // compared as a string.
        var both = JObject.Parse(alice.Search("findable"));
        Assert.Equal(post.ID, (string)both["statuses"][0]["id"]);
        Assert.Equal(new[] { post }, alice.SearchStatus("findable"));
        Assert.Contains(alice.LogonUser, alice.SearchUser("searcher"));
    }

    [Fact]
    public void FindsPlacesAndTheirStatuses()
    {
        var alice = SignIn("alice");

        var venues = alice.GetVenues(q: "站", lat: 30.25, longGeo: 120.2);
        // This status is placed by venue ID only; the next one by coordinates only.
        var here = alice.Update(new Statues { Text = "at the station" }, vid: venues[0].Id);
        var near = alice.Update(new Statues { Text = "near the lake" }, 30.244, 120.151);

        Assert.Equal("杭州东站", venues[0].Name);
        Assert.All(venues, v => Assert.Contains("站", v.Name));
        Assert.Contains(here, alice.LocationTimeLine(vid: venues[0].Id));
        // The search point is about 0.001 degrees from the lake status, so that one is found,
        // while the status placed by venue is expected to stay out.
        Assert.Contains(near, alice.LocationTimeLine(lat: 30.2431, longGeo: 120.15));
        Assert.DoesNotContain(here, alice.LocationTimeLine(lat: 30.2431, longGeo: 120.15));
    }

    [Fact]
    public void RanksTrendsAndTopRetweets()
    {
        var alice = SignIn("alice");
        var topic = StandInServer.NewScreenName("topic");
        // Two statuses tagged #topic# are expected to make the name a trend, reported without the
        // # signs.
        alice.Update(new Statues { Text = $"#{topic}# one" });
        alice.Update(new Statues { Text = $"#{topic}# two" });
        var post = alice.Update(new Statues { Text = "retweet me" });
        // Twenty retweets within the hour give this post the single top entry, with a count of 20.
        for (int i = 0; i < 20; i++)
            alice.Retweet(post.ID);

        Assert.Equal(topic, alice.TrendsRecommended().First(t => t.Name.StartsWith("topic")).Name);
        var top = alice.TopRetweets("oneHour", 1).Single();
        Assert.Equal(post, top.Status);
        Assert.Equal(20, top.Count);
    }

    [Fact]
    public void GivesNullForA5xxReply()
    {
        var alice = SignIn("alice");

        // Every request from here goes through the Failing proxy, expected to answer with a server
        // error. The library is expected to give null for both the timeline and the update rather
        // than throw.
        WebRequest.DefaultWebProxy = new WebProxy(StandInServer.Failing());
        Assert.Null(alice.GetPublicTimeLine());
        Assert.Null(alice.Update(new Statues { Text = "lost" }));
    }
}
