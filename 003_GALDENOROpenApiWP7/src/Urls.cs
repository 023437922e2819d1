/*
 * Holds the remote API's endpoint addresses as string constants, all on one host; every address
 * except the four OAuth ones ends in .json. Constants containing {0} are templates that must go
 * through string.Format before use; the rest are used as they are. For GET requests, OAuthRequest
 * appends a question mark and the parameters, which works because none of these addresses already
 * holds a query string.
 */
namespace GALDENOR.Open.Api.WP7
{
	/// <summary>
	/// 网易API请求地址
	/// </summary>
	internal class Urls
	{
		#region RequestToken
		/// <summary>
		/// In OAuth 1.0 a request token is fetched here first, the user is then sent to Authorize
		/// or Authenticate to approve it, and it is finally traded for an access token at
		/// AccessToken.
		/// </summary>
		internal const string RequestToken = "http://api.t.163.com/oauth/request_token";
		#endregion

		#region Authenticate
		internal const string Authenticate = "http://api.t.163.com/oauth/authenticate";
		#endregion

		#region Authorize
		internal const string Authorize = "http://api.t.163.com/oauth/authorize";
		#endregion

		#region AccessToken
		internal const string AccessToken = "http://api.t.163.com/oauth/access_token";
		#endregion

		#region PublicTimeLine
		/// <summary>
		/// The timeline addresses through RetweetsOfMe take no placeholder, so any options travel
		/// as parameters added to the request.
		/// </summary>
		internal const string PublicTimeLine = "http://api.t.163.com/statuses/public_timeline.json";
		#endregion

		#region HomeTimeLine
		internal const string HomeTimeLine = "http://api.t.163.com/statuses/home_timeline.json";
		#endregion

		#region Mentions
		internal const string Mentions = "http://api.t.163.com/statuses/mentions.json";
		#endregion

		#region UserTimeLine
		internal const string UserTimeLine = "http://api.t.163.com/statuses/user_timeline.json";
		#endregion

		#region RetweetsOfMe
		internal const string RetweetsOfMe = "http://api.t.163.com/statuses/retweets_of_me.json";
		#endregion

		#region CommentsByMe
		internal const string CommentsByMe = "http://api.t.163.com/statuses/comments_by_me.json";
		#endregion

		#region CommentsToMe
		internal const string CommentsToMe = "http://api.t.163.com/statuses/comments_to_me.json";
		#endregion

		#region UpdateStatues
		/// <summary>
		/// The constant is spelled UpdateStatues, and references must match that spelling.
		/// </summary>
		internal const string UpdateStatues = "http://api.t.163.com/statuses/update.json";
		#endregion

		#region Reply
		internal const string Reply = "http://api.t.163.com/statuses/reply.json";
		#endregion

		#region Retweet
		/// <summary>
		/// Template: string.Format(Urls.Retweet, "123") makes the path end in retweet/123.json.
		/// </summary>
		internal const string Retweet = "http://api.t.163.com/statuses/retweet/{0}.json";
		#endregion

		#region Show
		internal const string Show = "http://api.t.163.com/statuses/show/{0}.json";
		#endregion

		#region Comments
		internal const string Comments = "http://api.t.163.com/statuses/comments/{0}.json";
		#endregion

		#region Destroy
		internal const string Destroy = "http://api.t.163.com/statuses/destroy/{0}.json";
		#endregion

		#region RetweetedBy
		/// <summary>
		/// Here the placeholder sits mid-path, so formatting with "123" gives
		/// statuses/123/retweeted_by.json.
		/// </summary>
		internal const string RetweetedBy = "http://api.t.163.com/statuses/{0}/retweeted_by.json";
		#endregion

		#region Upload
		internal const string Upload = "http://api.t.163.com/statuses/upload.json";
		#endregion

		#region UserShow
		/// <summary>
		/// The users and friendships addresses have no placeholder, so any identifier must be sent
		/// as a request parameter.
		/// </summary>
		internal const string UserShow = "http://api.t.163.com/users/show.json";
		#endregion

		#region Friends
		internal const string Friends = "http://api.t.163.com/statuses/friends.json";
		#endregion

		#region Followers
		internal const string Followers = "http://api.t.163.com/statuses/followers.json";
		#endregion

		#region Suggestions
		internal const string Suggestions = "http://api.t.163.com/users/suggestions.json";
		#endregion

		#region SuggestionsIFollowers
		internal const string SuggestionsIFollowers = "http://api.t.163.com/users/suggestions_i_followers.json";
		#endregion

		#region FriendshipCreate
		internal const string FriendshipCreate = "http://api.t.163.com/friendships/create.json";
		#endregion

		#region FriendshipShow
		internal const string FriendshipShow = "http://api.t.163.com/friendships/show.json";
		#endregion

		#region FriendshipDestroy
		internal const string FriendshipDestroy = "http://api.t.163.com/friendships/destroy.json";
		#endregion

		#region TopRetweets
		internal const string TopRetweets = "http://api.t.163.com/statuses/topRetweets.json";
		#endregion

		#region TrendsRecommended
		internal const string TrendsRecommended = "http://api.t.163.com/trends/recommended.json";
		#endregion

		#region DirectMessages
		internal const string DirectMessages = "http://api.t.163.com/direct_messages.json";
		#endregion

		#region DirectMessagesSent
		internal const string DirectMessagesSent = "http://api.t.163.com/direct_messages/sent.json";
		#endregion

		#region DirectMessagesNew
		internal const string DirectMessagesNew = "http://api.t.163.com/direct_messages/new.json";
		#endregion

		#region DirectMessagesDestroy
		/// <summary>
		/// A template with a trailing {0} segment, filled by string.Format like the other
		/// templates.
		/// </summary>
		internal const string DirectMessagesDestroy = "http://api.t.163.com/direct_messages/destroy/{0}.json";
		#endregion

		#region Activate
		internal const string Activate = "http://api.t.163.com/account/activate.json";
		#endregion

		#region UpdateProfile
		internal const string UpdateProfile = "http://api.t.163.com/account/update_profile.json";
		#endregion

		#region UpdateProfileImage
		internal const string UpdateProfileImage = "http://api.t.163.com/account/update_profile_image.json";
		#endregion

		#region RateLimitStatus
		internal const string RateLimitStatus = "http://api.t.163.com/account/rate_limit_status.json";
		#endregion

		#region Favorites
		/// <summary>
		/// The placeholder takes the id of the user whose favorites are listed.
		/// </summary>
		internal const string Favorites = "http://api.t.163.com/favorites/{0}.json";
		#endregion

		#region FavoritesCreate
		/// <summary>
		/// FavoritesCreate and FavoritesDestroy take their value in the path, unlike BlocksCreate
		/// and BlocksDestroy, which have no placeholder and so need their target passed as a
		/// parameter.
		/// </summary>
		internal const string FavoritesCreate = "http://api.t.163.com/favorites/create/{0}.json";
		#endregion

		#region FavoritesDestroy
		internal const string FavoritesDestroy = "http://api.t.163.com/favorites/destroy/{0}.json";
		#endregion

		#region BlocksCreate
		internal const string BlocksCreate = "http://api.t.163.com/blocks/create.json";
		#endregion

		#region BlocksExists
		internal const string BlocksExists = "http://api.t.163.com/blocks/exists.json";
		#endregion

		#region BlocksBlocking
		internal const string BlocksBlocking = "http://api.t.163.com/blocks/blocking.json";
		#endregion

		#region BlockingIds
		/// <summary>
		/// BlockingIds is a deeper path under blocking and a separate address from BlocksBlocking.
		/// </summary>
		internal const string BlockingIds = "http://api.t.163.com/blocks/blocking/ids.json";
		#endregion

		#region BlocksDestroy
		internal const string BlocksDestroy = "http://api.t.163.com/blocks/destroy.json";
		#endregion

		#region Venues
		internal const string Venues = "http://api.t.163.com/location/venues.json";
		#endregion

		#region LocationTimeLine
		internal const string LocationTimeLine = "http://api.t.163.com/statuses/location_timeline.json";
		#endregion

		#region Search
		/// <summary>
		/// Search, StatuesSearch and UserSearch are three separate addresses: one at the root, one
		/// under statuses and one under users.
		/// </summary>
		internal const string Search = "http://api.t.163.com/search.json";
		#endregion

		#region StatuesSearch
		internal const string StatuesSearch = "http://api.t.163.com/statuses/search.json";
		#endregion

		#region UserSearch
		internal const string UserSearch = "http://api.t.163.com/users/search.json";
		#endregion

		#region VerifyCredential
		internal const string VerifyCredential = "http://api.t.163.com/account/verify_credentials.json";
		#endregion

		#region Retweets
		/// <summary>
		/// Retweets differs from Retweet by one letter and by path segment, retweets versus
		/// retweet; both are templates.
		/// </summary>
		internal const string Retweets = "http://api.t.163.com/statuses/retweets/{0}.json";
		#endregion

		#region Latest
		/// <summary>
		/// Latest is the only address under reminds/message.
		/// </summary>
		internal const string Latest = "http://api.t.163.com/reminds/message/latest.json";
		#endregion
	}
}
