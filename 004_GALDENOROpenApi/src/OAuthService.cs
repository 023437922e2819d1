/*
 * Wraps a microblog service's OAuth 1.0 web API in one stateful client object. The consumer key
 * and secret go in at construction; then GetRequestToken, GetAuthorizationURL and GetAccessToken
 * walk the three-legged handshake, and each step stores its token in a property that the next step
 * reads. VerifyCredentials checks the access token and, on success, builds the shared requestBase
 * template and records LogonUser. Almost every other public method starts from requestBase, sets
 * the method, endpoint and parameters, commits and sends the request, and parses the JSON reply
 * with Json.NET, returning null when the response is not a success. Picture uploads skip the
 * template and hand-build a multipart POST, whose returned image address is then posted as part of
 * a new status.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using GALDENOR.Open.Api.Model;
using System.Net;
using System.IO;
using Newtonsoft.Json;

namespace GALDENOR.Open.Api
{
    /// <summary>
    /// One instance carries one user session: the consumer pair from the constructor, the request
    /// and access tokens as the handshake advances, and the request template built after
    /// verification. Calls must follow that order. Every API method except GetPublicTimeLine
    /// dereferences requestBase directly, so it throws NullReferenceException until
    /// VerifyCredentials has succeeded on this instance.
    /// </summary>
    public class OAuthService
    {
        /// <summary>
        /// Template request that VerifyCredentials builds from the consumer, the access token, the
        /// realm, a retry count of zero, a status predicate for codes 500 and above, and GET as the
        /// method. It stays null until verification succeeds, and the API methods below build their
        /// requests from it.
        /// </summary>
        OAuthRequest requestBase;

        /// <summary>
        /// Application key and secret. The constructor sets them once, and every signature uses
        /// them, both in the hand-built handshake headers and through the request template.
        /// </summary>
        internal Consumer Consumer { get; set; }

        /// <summary>
        /// Temporary token and secret from GetRequestToken. GetAuthorizationURL reads its Token and
        /// GetAccessToken signs with it, so both must run after GetRequestToken on the same
        /// instance.
        /// </summary>
        internal RequestToken RequestToken { get; set; }

        /// <summary>
        /// Token pair returned by GetAccessToken. VerifyCredentials, the request template and
        /// UploadPic all sign with it, so it must be set before any call that acts for the user.
        /// </summary>
        internal AccessToken AccessToken { get; set; }

        /// <summary>
        /// PIN passed to GetAccessToken and kept afterwards; the signature for the exchange takes
        /// the argument directly, not this property.
        /// </summary>
        internal string Verifier { get; set; }
        /// <summary>
        /// Profile parsed from a successful VerifyCredentials reply. A failed verification returns
        /// null without touching it, so it keeps any earlier value.
        /// </summary>
        public Users LogonUser { get; set; }

        /// <summary>
        /// Realm value placed into every Authorization header this class signs itself and into the
        /// request template built in VerifyCredentials.
        /// </summary>
        internal string realm = "lannoVel";

        /// <summary>
        /// Only stores the consumer pair; no network traffic happens until GetRequestToken is
        /// called.
        /// </summary>
        public OAuthService(string consumerKey, string consumerSecret)
        {
            Consumer = new Consumer(consumerKey, consumerSecret);
        }

        #region Token
        #region ObtainRequestToken
        /// <summary>
        /// Shortest entry to the first handshake step: it uses GET and leaves the proxy at its
        /// default.
        /// </summary>
        public void GetRequestToken()
        {
            GetRequestToken(HttpMethodType.Get);
        }

        /// <summary>
        /// Passes null as the proxy, which the full overload treats as keeping the request's
        /// default proxy.
        /// </summary>
        public void GetRequestToken(HttpMethodType type)
        {
            GetRequestToken(null, type);
        }
        #endregion

        /// <summary>        
        /// 最后的消息给应用的分隔值oauth_token和oauth_token_secret是为了让应用将他们存储以备后用。        
        /// 使用这个token，现在应用可以重定向用户到授权页，用户能批准或否决这个授权。  
        /// </summary>        
        /// <param name="proxy">          http代理       </param>        
        /// <param name="type">         http请求类型       </param>        
        public void GetRequestToken(WebProxy proxy, HttpMethodType type)
        {
            // Signs the request-token step with the consumer alone: no token and no verifier are
            // passed, because neither exists yet. The URL here must match the one given to Create
            // below, because an OAuth 1.0 signature covers the request URL.
            string signature = OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/oauth/request_token",
                null, type, Consumer, null, null);

            HttpWebRequest requestToken = System.Net.WebRequest.Create("http://api.t.163.com/oauth/request_token") as HttpWebRequest;
            // Post maps to "POST"; every other HttpMethodType value maps to "GET". The same enum
            // value was given to the signer above, so the signed method and the sent method match
            // for Get and Post.
            requestToken.Method = type == HttpMethodType.Post ? "POST" : "GET";
            requestToken.Headers["Authorization"] = signature;

            // Leaving a null proxy unset keeps whatever proxy HttpWebRequest picks by default.
            if (proxy != null)
            {
                requestToken.Proxy = proxy;
            }

            // HttpWebRequest.GetResponse throws WebException on an error status, so a rejected
            // signature shows up as an exception here rather than as empty token fields.
            OAuthResponse response = new OAuthResponse(requestToken.GetResponse() as HttpWebResponse);

            // The reply body is split into key/value Parameter items; the two keys read below are
            // the standard OAuth 1.0 token fields.
            List<Parameter> requestTokenResult = response.ResponseText.ParseParameters();

            // Overwrites any earlier request token, so authorization links built before this call
            // carry a token that this object no longer holds.
            RequestToken = new RequestToken(
                 requestTokenResult.Find((Parameter p) => { return p.Key == "oauth_token"; }).Value,
                 requestTokenResult.Find((Parameter p) => { return p.Key == "oauth_token_secret"; }).Value
            );
        }

        /// <summary>        
        /// 首先，在浏览器中打开  oauth.Token  的oauth.AuthorizationLinkGet或者oauth.AuthorizationLinkAuthenticate返回的  Authorization URL      
        /// 用户同意授权之后浏览器会返回一个PIN码（建议网站开发者把响应的 callback 页面设置为用户确认页面来输出 PIN 码）      
        /// 这个时候使用用户的 PIN 码和上一步得到的 oauth_token 和 oauth_token_secret 两个参数再加上oauth_nonce、oauth_signature 等参数获取 Access Token.  
        /// </summary>        
        /// <returns></returns>        
        public string GetAuthorizationURL(string callback)
        {
            // Reads RequestToken.Token, so GetRequestToken must have run first. The callback is
            // URL-encoded so that its own "?", "&" and "=" characters cannot split the outer query
            // string; the token is inserted as it is.
            return string.Format("{0}?oauth_token={1}&oauth_callback={2}", "http://api.t.163.com/oauth/authenticate", RequestToken.Token, callback.UrlEncode());
        }

        /// <summary>
        /// 用户直接在 GET 参数中附上 oauth_token 就可以进入 Authorization 阶段。
        /// 这种方法可以省去到浏览器中打开 url ，因此能生成“授权登录”这样的按钮或 url，即授权页重定向到网站，需要设置页外的callback.
        /// </summary>
        /// <returns></returns>
        public string GetAuthorizationURL()
        {
            // Builds the authorize link without a callback. The user approves in the browser,
            // reads the PIN shown there, and the caller passes that PIN to GetAccessToken.
            return string.Format("{0}?oauth_token={1}", "http://api.t.163.com/oauth/authorize", RequestToken.Token);
        }

        /// <summary>        
        /// 获取该用户的access token
        /// 此请求将用户oauth_request_token和oauth_token_secret两个参数和一个PIN码交换成一个经过身份证明的Access token。        
        /// 返回一个Token key 和 Token secret 字符串。  
        /// </summary>        
        /// <param name="verifier">        返回的PIN码      </param>        
        public void GetAccessToken(string verifier)
        {
            // Defaults to GET with no proxy.
            GetAccessToken(verifier, HttpMethodType.Get);
        }

        /// <summary>
        /// Passes null as the proxy, so the request keeps its default proxy.
        /// </summary>
        public void GetAccessToken(string verifier, HttpMethodType type)
        {
            GetAccessToken(verifier, null, type);
        }

        /// <summary>        
        /// 获取该用户的access token
        /// 此请求将用户oauth_request_token和oauth_token_secret两个参数和一个PIN码交换成一个经过身份证明的Access token。        
        /// 返回一个Token key 和 Token secret 字符串。  
        /// </summary>        
        /// <param name="verifier">        返回的PIN码      </param>        
        /// <param name="proxy">            http代理      </param>        
        /// <param name="type">            http请求类型      </param>        
        /// <returns></returns>        
        public void GetAccessToken(string verifier, WebProxy proxy, HttpMethodType type)
        {
            // Stored before any network work, so Verifier holds the new PIN even if the exchange
            // below throws.
            Verifier = verifier;

            // Signs with the consumer, the request token from GetRequestToken and the PIN
            // together. Without that earlier call, RequestToken is still null when the header is
            // built.
            string signature = OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/oauth/access_token",
                string.Empty, type, Consumer, RequestToken, verifier);

            HttpWebRequest accessToken = System.Net.WebRequest.Create("http://api.t.163.com/oauth/access_token") as HttpWebRequest;

            accessToken.Method = type == HttpMethodType.Post ? "POST" : "GET";
            accessToken.Headers["Authorization"] = signature;

            if (proxy != null)
            {
                accessToken.Proxy = proxy;
            }

            // As in the request-token step, an error status throws WebException here instead of
            // returning an empty result.
            OAuthResponse response = new OAuthResponse(accessToken.GetResponse() as HttpWebResponse);

            List<Parameter> accessTokenResult = response.ResponseText.ParseParameters();

            // Replaces AccessToken with the exchanged pair. The request template is built from
            // AccessToken only inside VerifyCredentials, so call VerifyCredentials again after a
            // new exchange before using the API methods.
            AccessToken = new AccessToken(
                 accessTokenResult.Find((Parameter p) => { return p.Key == "oauth_token"; }).Value,
                 accessTokenResult.Find((Parameter p) => { return p.Key == "oauth_token_secret"; }).Value
            );
        }
        #endregion

        #region Users
        /// <summary>
        /// 接口ID：4
        /// 接口地址：http://api.t.163.com/account/verify_credentials.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：核实登录用户身份。
        /// </summary>
        /// <returns></returns>
        public Users VerifyCredentials()
        {
            // Built from scratch rather than from requestBase, because the template does not exist
            // until this call succeeds.
            OAuthRequest request = OAuthRequest.Create(Consumer, AccessToken)
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/account/verify_credentials.json")
              .CommitRequest();

            OAuthResponse response = request.GetResponse();
            // Needs both a success status and a non-empty body. An empty body returns null and
            // leaves requestBase and LogonUser as they were.
            if (response.IsSuccess && !string.IsNullOrEmpty(response.ResponseText))
            {
                // The template is created only after the token is proven valid. SetRetryCount(0)
                // and the predicate that is true for status codes 500 and above are handed to
                // OAuthRequest, which decides how they affect sending; GET becomes the starting
                // method for every derived request.
                requestBase = OAuthRequest.Create(Consumer, AccessToken)
                  .SetRealm(realm)
                  .SetRetryCount(0)
                  .SetIgnoreStatusCodeCondition((int i) => { return i >= 500; })
                  .SetHttpMethod(HttpMethodType.Get);
                // Cached in LogonUser as well as returned, so callers can read the signed-in
                // profile later without another round trip.
                LogonUser = JsonConvert.DeserializeObject<Users>(response.ResponseText);
                return LogonUser;
            }

            return null;
        }
        #endregion

        #region Statues
        /// <summary>
        /// 接口ID：5
        /// 接口地址：http://api.t.163.com/statuses/public_timeline.json
        /// 请求方式：GET
        /// 需要登录：否
        /// 功能说明：返回登录及未登录用户可访问的公共微博。
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetPublicTimeLine()
        {
            // Defaults trim_user to false, unlike most list calls below, whose chains default it
            // to true.
            return GetPublicTimeLine(false);
        }

        public List<Statues> GetPublicTimeLine(bool trimUser)
        {
            // The only API call here that works before VerifyCredentials: when requestBase is
            // still null, it starts a fresh request from Consumer and AccessToken, without the
            // realm and retry settings of the template.
            OAuthRequest request = (requestBase ?? OAuthRequest.Create(Consumer, AccessToken))
                  .SetUrl("http://api.t.163.com/statuses/public_timeline.json")
                  .AddParameter(new Model.Parameter("trim_user", trimUser ? "true" : "false"))
                  .CommitRequest();

            OAuthResponse response = request.GetResponse();

            // A failed status or a null body yields null rather than an empty list, so callers
            // must check for null; the same rule holds for the other list methods below.
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：7
        /// 接口地址：http://api.t.163.com/statuses/home_timeline.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：获取发布时间最近的20条微博
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetHomeTimeLine()
        {
            // The null literal binds to the string sinceId overload, because bool and int
            // parameters cannot take null. The chain ends with no ids, trim_user true and count
            // 30.
            return GetHomeTimeLine(null);
        }

        public List<Statues> GetHomeTimeLine(bool trimUser)
        {
            // Count defaults to 30 here and across most list overloads in this class.
            return GetHomeTimeLine(null, null, trimUser, 30);
        }

        /// <summary>
        /// Supplying only a count forces trim_user to true.
        /// </summary>
        public List<Statues> GetHomeTimeLine(int count)
        {
            return GetHomeTimeLine(null, null, true, count);
        }

        public List<Statues> GetHomeTimeLine(string sinceId)
        {
            return GetHomeTimeLine(sinceId, null);
        }

        public List<Statues> GetHomeTimeLine(string sinceId, string maxId)
        {
            return GetHomeTimeLine(sinceId, maxId, true);
        }

        public List<Statues> GetHomeTimeLine(string sinceId, string maxId, bool trimUser)
        {
            return GetHomeTimeLine(sinceId, maxId, trimUser, 30);
        }

        public List<Statues> GetHomeTimeLine(string sinceId, string maxId, bool trimUser, int count)
        {
            // Only the upper bound is checked: 200 passes and 201 throws ArgumentException naming
            // count. Zero and negative counts are sent unchanged.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            // No SetHttpMethod call appears in this chain, unlike most methods below, so the
            // method comes from the template. since_id and max_id go in as given, null included.
            OAuthRequest request = requestBase
                 .SetUrl("http://api.t.163.com/statuses/home_timeline.json")
                 .AddParameter(
                   new Parameter("count", count.ToString()),
                   new Parameter("trim_user", trimUser ? "true" : "false"),
                   new Parameter("since_id", sinceId),
                   new Parameter("max_id", maxId)
                 ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：17
        /// 接口地址：http://api.t.163.com/statuses/retweets/id
        /// 请求方式：GET
        /// 需要登录：否
        /// 功能说明：获取某条微博的转发记录，默认返回用户最新发布的转发记录，最大返回200条。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Statues> GetRetweets(string id)
        {
            // Defaults to count 30, with no since/max ids and trim_user true.
            return GetRetweets(id, 30);
        }

        public List<Statues> GetRetweets(string id, int count)
        {
            // Null selects the string sinceId overload, because bool cannot be null.
            return GetRetweets(id, count, null);
        }

        public List<Statues> GetRetweets(string id, int count, bool trimUser)
        {
            return GetRetweets(id, count, null, null, trimUser);
        }

        public List<Statues> GetRetweets(string id, int count, string sinceId)
        {
            return GetRetweets(id, count, sinceId, null);
        }

        public List<Statues> GetRetweets(string id, int count, string sinceId, string maxId)
        {
            return GetRetweets(id, count, sinceId, maxId, true);
        }

        /// <summary>
        /// The status id is formatted straight into the path without escaping, so it must be a
        /// plain id; for example, 123 gives a path ending in retweets/123.json. No count cap is
        /// applied here.
        /// </summary>
        public List<Statues> GetRetweets(string id, int count, string sinceId, string maxId, bool trimUser)
        {
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/retweets/{0}.json", id))
                .AddParameter(
                  new Parameter("count", count.ToString()),
                  new Parameter("since_id", sinceId),
                  new Parameter("max_id", maxId),
                  new Parameter("trim_user", trimUser ? "true" : "false")
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：6
        /// 接口地址：http://api.t.163.com/statuses/mentions.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回@当前用户的微博
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetMentions()
        {
            // Uses the defaults of no ids, trim_user true and count 30.
            return GetMentions(null, null, true, 30);
        }

        public List<Statues> GetMentions(bool trimUser)
        {
            return GetMentions(null, null, trimUser, 30);
        }

        public List<Statues> GetMentions(int count)
        {
            return GetMentions(null, null, true, count);
        }

        public List<Statues> GetMentions(bool trimUser, int count)
        {
            return GetMentions(null, null, trimUser, count);
        }

        public List<Statues> GetMentions(string sinceId, string maxId, bool trimUser)
        {
            return GetMentions(sinceId, maxId, trimUser, 30);
        }

        public List<Statues> GetMentions(string sinceId, string maxId, bool trimUser, int count)
        {
            // Same cap as the home timeline: 200 is allowed and 201 throws before any request is
            // built.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            OAuthRequest request = requestBase
                  .SetUrl("http://api.t.163.com/statuses/mentions.json")
                  .AddParameter(
                    new Parameter("count", count.ToString()),
                    new Parameter("trim_user", trimUser ? "true" : "false"),
                    new Parameter("since_id", sinceId),
                    new Parameter("max_id", maxId)
                  ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：12
        /// 接口地址：http://api.t.163.com/statuses/user_timeline.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：获取用户最新的20条微博
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<Statues> GetUserTimeLine(string userId)
        {
            // The single string travels as user_id: (userId) becomes (userId, null), which becomes
            // (null, userId, name), and then reaches the seven-argument form with trim_user true
            // and count 30.
            return GetUserTimeLine(userId, null);
        }

        /// <summary>
        /// Here the single string is sent as screen_name, not as user_id as in the one-string
        /// overload above.
        /// </summary>
        public List<Statues> GetUserTimeLine(string screenName, int count)
        {
            return GetUserTimeLine(null, null, null, null, screenName, true, count);
        }

        public List<Statues> GetUserTimeLine(string screenName, bool trimUser, int count)
        {
            return GetUserTimeLine(null, null, null, null, screenName, trimUser, count);
        }

        /// <summary>
        /// With two strings the second is a name. A null second argument selects this overload
        /// rather than the (string, int) one.
        /// </summary>
        public List<Statues> GetUserTimeLine(string userId, string name)
        {
            return GetUserTimeLine(null, userId, name);
        }

        /// <summary>
        /// The three strings are maxId, userId and name, which differs from the four-string
        /// overload, whose first string is sinceId.
        /// </summary>
        public List<Statues> GetUserTimeLine(string maxId, string userId, string name)
        {
            return GetUserTimeLine(null, maxId, userId, name, null);
        }

        public List<Statues> GetUserTimeLine(string sinceId, string maxId, string userId, string name)
        {
            return GetUserTimeLine(sinceId, maxId, userId, name, null);
        }

        public List<Statues> GetUserTimeLine(string sinceId, string maxId, string userId, string name, string screenName)
        {
            return GetUserTimeLine(sinceId, maxId, userId, name, screenName, true);
        }

        public List<Statues> GetUserTimeLine(string sinceId, string maxId, string userId, string name, string screenName, bool trimUser)
        {
            return GetUserTimeLine(sinceId, maxId, userId, name, screenName, trimUser, 30);
        }

        /// <summary>
        /// All seven fields go out as given, null ones included. Unlike the home and mention
        /// timelines, there is no 200 cap on count.
        /// </summary>
        public List<Statues> GetUserTimeLine(string sinceId, string maxId, string userId, string name, string screenName, bool trimUser, int count)
        {
            OAuthRequest request = requestBase
                  .SetUrl("http://api.t.163.com/statuses/user_timeline.json")
                  .AddParameter(
                    new Parameter("name", name),
                    new Parameter("screen_name", screenName),
                    new Parameter("user_id", userId),
                    new Parameter("count", count.ToString()),
                    new Parameter("trim_user", trimUser ? "true" : "false"),
                    new Parameter("since_id", sinceId),
                    new Parameter("max_id", maxId)
                  ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：24
        /// 接口地址：http://api.t.163.com/statuses/retweets_of_me.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回最新被转发的微博。
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetRetweetsOfMe()
        {
            // Null binds to the string sinceId overload, giving count 30.
            return GetRetweetsOfMe(null);
        }

        public List<Statues> GetRetweetsOfMe(string sinceId)
        {
            return GetRetweetsOfMe(sinceId, 30);
        }

        public List<Statues> GetRetweetsOfMe(int count)
        {
            return GetRetweetsOfMe(null, count);
        }

        public List<Statues> GetRetweetsOfMe(string sinceId, int count)
        {
            // Counts above 200 are rejected before the request is built.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            OAuthRequest request = requestBase
                .SetUrl("http://api.t.163.com/statuses/retweets_of_me.json")
                .AddParameter(
                  new Parameter("count", count.ToString()),
                  new Parameter("since_id", sinceId)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                // The two anonymous objects have the same property names and types, so in C# they
                // share one anonymous type, and new[] forms an array of it. Their values are only
                // templates for Json.NET and are never read. Each reply element must be an object
                // whose retweeted_status field holds the status.
                var type = new { created_at = "created_at", retweeted_status = new Statues() };
                var type1 = new { created_at = "created_at1", retweeted_status = new Statues() };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, new[] { type, type1 });

                List<Statues> status = new List<Statues>();
                // Keeps only the inner retweeted_status of each element, in reply order; the
                // wrapper's created_at is dropped.
                foreach (var item in obj)
                {
                    status.Add(item.retweeted_status);
                }
                return status;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：26
        /// 接口地址：http://api.t.163.com/statuses/comments_by_me.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回最新发出的评论。
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetCommentsByMe()
        {
            return GetCommentsByMe(null, null, true, 30);
        }

        public List<Statues> GetCommentsByMe(int count)
        {
            // Chooses the (bool, int) overload, so trim_user is true.
            return GetCommentsByMe(true, count);
        }

        public List<Statues> GetCommentsByMe(string sinceId, string maxId, bool trimUser)
        {
            return GetCommentsByMe(sinceId, maxId, trimUser, 30);
        }

        public List<Statues> GetCommentsByMe(bool trimUser, int count)
        {
            return GetCommentsByMe(null, null, trimUser, count);
        }

        public List<Statues> GetCommentsByMe(string sinceId, string maxId, bool trimUser, int count)
        {
            // Counts above 200 throw ArgumentException before any request is built.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            OAuthRequest request = requestBase
                  .SetUrl("http://api.t.163.com/statuses/comments_by_me.json")
                  .AddParameter(
                    new Parameter("count", count.ToString()),
                    new Parameter("trim_user", trimUser ? "true" : "false"),
                    new Parameter("since_id", sinceId),
                    new Parameter("max_id", maxId)
                  ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：25
        /// 接口地址：http://api.t.163.com/statuses/comments_to_me.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回最新收到的评论。
        /// </summary>
        /// <returns></returns>
        public List<Statues> GetCommentsToMe()
        {
            // Goes through the int overload, so trim_user ends up true as well.
            return GetCommentsToMe(30);
        }

        public List<Statues> GetCommentsToMe(int count)
        {
            return GetCommentsToMe(true, count);
        }

        public List<Statues> GetCommentsToMe(bool trimUser, int count)
        {
            return GetCommentsToMe(null, null, trimUser, count);
        }

        public List<Statues> GetCommentsToMe(string sinceId, string maxId, bool trimUser)
        {
            return GetCommentsToMe(sinceId, maxId, trimUser, 30);
        }

        public List<Statues> GetCommentsToMe(string sinceId, string maxId, bool trimUser, int count)
        {
            // Same 200 cap as the other comment list.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            OAuthRequest request = requestBase
                  .SetUrl("http://api.t.163.com/statuses/comments_to_me.json")
                  .AddParameter(
                    new Parameter("count", count.ToString()),
                    new Parameter("trim_user", trimUser ? "true" : "false"),
                    new Parameter("since_id", sinceId),
                    new Parameter("max_id", maxId)
                  ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：1
        /// 接口地址：http://api.t.163.com/statuses/update.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：创建一条微博，lat、long为一组（一一对应的关系），暂时token站点没有地理位置相关功能，故这两个参数不开放；
        ///          stauts需要经过UrlEncode编码。
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public Statues Update(Statues status)
        {
            // Latitude and longitude of 0 are still sent, as "0", rather than left out.
            return Update(status, 0, 0);
        }

        public Statues Update(Statues status, double lat, double longGeo)
        {
            return Update(status, lat, longGeo, null);
        }

        public Statues Update(Statues status, double lat, double longGeo, string vid)
        {
            // A null status throws before any request is built. Text must also be non-null,
            // because its Length is read next.
            if (status == null)
            {
                throw new ArgumentNullException("status", "status 不能为NULL");
            }

            // Length counts UTF-16 code units: 163 passes and 164 throws, and a character outside
            // the Basic Multilingual Plane uses two units.
            if (status.Text.Length > 163)
            {
                throw new ArgumentOutOfRangeException("status", "微博内容不能超过163个字符");
            }

            // lat and long are formatted with the invariant culture, so 30.27 is sent as "30.27"
            // even where the current culture would write "30,27". vid may be null.
            OAuthRequest request = requestBase
              .SetUrl("http://api.t.163.com/statuses/update.json")
              .SetHttpMethod(HttpMethodType.Post)
              .AddParameter(
              new Parameter("status", status.Text),
              new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)),
              new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)),
              new Parameter("vid", vid)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }

            return null;
        }


        /// <summary>
        /// 接口ID：3
        /// 接口地址：http://api.t.163.com/statuses/reply.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：回复，以当前用户的身份向某条微博评论，即使是转发的微博，默认也发表给原微博，不发表给转发微博。
        /// </summary>
        /// <returns></returns>
        public Statues Reply(string id, Statues status)
        {
            // isRetweet and isCommentToRoot default to the string "0" and are sent as given; they
            // are not converted from bool.
            return Reply(id, status, "0");
        }

        public Statues Reply(string id, Statues status, string isRetweet)
        {
            return Reply(id, status, isRetweet, "0");
        }

        public Statues Reply(string id, Statues status, string isRetweet, string isCommentToRoot)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status", "status 不能为NULL");
            }

            // Same null and 163-unit checks as Update, applied before the request is built.
            if (status.Text.Length > 163)
            {
                throw new ArgumentOutOfRangeException("status", "微博内容不能超过163个字符");
            }

            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/statuses/reply.json")
              .AddParameter(new Parameter("id", id),
                    new Parameter("status", status.Text),
                    new Parameter("is_retweet", isRetweet),
                    new Parameter("is_comment_to_root", isCommentToRoot)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            // Only the status is checked before parsing, and a successful reply becomes a Statues
            // object.
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// 接口ID：3
        /// 接口地址：http://api.t.163.com/statuses/retweet/id.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：转发某条微博，可添加提转发内容。
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public Statues Retweet(string id)
        {
            // A null status leads to the fixed default text in the full overload.
            return Retweet(id, null);
        }

        public Statues Retweet(string id, Statues status)
        {
            return Retweet(id, status, "0");
        }

        public Statues Retweet(string id, Statues status, string isComment)
        {
            return Retweet(id, status, isComment, "0");
        }

        public Statues Retweet(string id, Statues status, string isComment, string isCommentToRoot)
        {
            // The id goes both into the path and into the id parameter. Without a status, a fixed
            // default text is sent; a given status's Text is sent without the 163-unit check that
            // Update applies.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl(string.Format("http://api.t.163.com/statuses/retweet/{0}.json", id))
              .AddParameter(new Parameter("id", id),
                    new Parameter("status", status == null ? "转发微博" : status.Text),
                    new Parameter("is_comment", isComment),
                    new Parameter("is_comment_to_root", isCommentToRoot)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }


            return null;
        }

        /// <summary>
        /// 接口ID：11
        /// 接口地址：http://api.t.163.com/statuses/show/id.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回单条微博的具体内容。
        /// </summary>
        /// <param name="id"></param>
        public Statues Show(string id)
        {
            // The id appears in the path and again as a parameter, and the reply is parsed as a
            // single status.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl(string.Format("http://api.t.163.com/statuses/show/{0}.json", id))
              .AddParameter(new Parameter("id", id))
              .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：13
        /// 接口地址：http://api.t.163.com/statuses/comments/id.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：获取评论列表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Statues> Comments(string id)
        {
            // Defaults to count 30 and trim_user true.
            return Comments(id, 30);
        }

        public List<Statues> Comments(string id, int count)
        {
            return Comments(id, count, true);
        }

        public List<Statues> Comments(string id, int count, bool trimUser)
        {
            return Comments(id, null, null, count, trimUser);
        }

        public List<Statues> Comments(string id, string sinceId, string maxId, int count)
        {

            return Comments(id, sinceId, maxId, count, true);
        }

        /// <summary>
        /// Neither since/max ids nor count are range-checked here, and the id is formatted into the
        /// path unescaped.
        /// </summary>
        public List<Statues> Comments(string id, string sinceId, string maxId, int count, bool trimUser)
        {
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/comments/{0}.json", id))
              .AddParameter(new Parameter("since_id", sinceId),
                    new Parameter("max_id", maxId),
                    new Parameter("count", count.ToString()),
                   new Parameter("trim_user", trimUser ? "true" : "false")
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：21
        /// 接口地址：http://api.t.163.com/statuses/destroy/id.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：删除一条微博。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Statues Destroy(string id)
        {
            // Sends a parameterless POST with the id only in the path; the parsed reply is the
            // status the server returns.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl(string.Format("http://api.t.163.com/statuses/destroy/{0}.json", id))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：16
        /// 接口地址：http://api.t.163.com/statuses/id/retweeted_by.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回转发帖列表。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Statues> GetRetweetedBy(string id)
        {
            // Defaults to count 30.
            return GetRetweetedBy(id, 30);
        }

        public List<Statues> GetRetweetedBy(string id, int count)
        {

            // Only count is sent; the id is formatted into the path.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl(string.Format("http://api.t.163.com/statuses/{0}/retweeted_by.json", id))
                .AddParameter(new Parameter("count", count.ToString()))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// Reads the whole file into memory first. The path as given, directory included, then
        /// becomes the multipart filename field.
        /// </summary>
        private string UploadPic(string filePath)
        {
            return UploadPic(filePath, File.ReadAllBytes(filePath));
        }

        private string UploadPic(string fileName, byte[] fileBytes)
        {
            // A new GUID per request gives a boundary string that is unlikely to occur inside the
            // picture bytes.
            string boundary = Guid.NewGuid().ToString();

            HttpWebRequest post = (HttpWebRequest)HttpWebRequest.Create("http://api.t.163.com/statuses/upload.json");
            // Write-stream buffering keeps the body in memory, so HttpWebRequest can resend it if
            // the request has to be repeated.
            post.PreAuthenticate = true;
            post.AllowWriteStreamBuffering = true;
            post.Method = "POST";

            // Signed by hand with the consumer and access token, because this upload does not go
            // through requestBase.
            string signature = OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/statuses/upload.json",
                string.Empty, HttpMethodType.Post, Consumer, AccessToken);

            post.Headers.Add("Authorization", signature);
            // Parts are separated by "--" plus the boundary, and the body ends with "--" plus the
            // boundary plus "--". With boundary abc those lines are "--abc" and "--abc--"; the
            // Content-Type header carries the bare boundary.
            string part = string.Format("--{0}", boundary);
            string end = string.Format("--{0}--", boundary);
            StringBuilder strBuilderHeader = new StringBuilder();
            post.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);

            // The first part holds the consumer key as plain text, followed by the delimiter that
            // opens the picture part.
            strBuilderHeader.AppendLine(part);
            strBuilderHeader.AppendLine("Content-Type: text/plain; charset=US-ASCII");
            strBuilderHeader.AppendLine("Content-Transfer-Encoding: 8bit");
            strBuilderHeader.AppendLine();
            strBuilderHeader.AppendLine(Consumer.ConsumerKey);
            strBuilderHeader.AppendLine(part);

            string disposition = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", "pic", fileName);

            // ISO-8859-1 maps each byte 0–255 to the character with the same code and back again.
            // Decoding the picture here and encoding the whole body below therefore returns the
            // original bytes; byte 0xFF becomes 'ÿ' and then 0xFF. All header text and the
            // consumer key must be Latin-1 for the same reason.
            string content = System.Text.Encoding.GetEncoding("iso-8859-1").GetString(fileBytes);

            strBuilderHeader.AppendLine(disposition);
            strBuilderHeader.AppendLine("Content-Type: application/octet-stream; charset=UTF-8");
            strBuilderHeader.AppendLine("Content-Transfer-Encoding: binary");
            strBuilderHeader.AppendLine();
            strBuilderHeader.AppendLine(content);

            strBuilderHeader.AppendLine(end);

            // The whole body is encoded once, so this byte count is exactly what gets written.
            var buff = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(strBuilderHeader.ToString());

            // ContentLength must match the bytes written and must be set before GetRequestStream,
            // because the headers go out when the stream opens.
            post.ContentLength = buff.Length;

            // Opening the stream lies outside the try block, so a connection failure surfaces as
            // the plain exception from GetRequestStream rather than the wrapped one below.
            var postStream = post.GetRequestStream();

            try
            {
                postStream.Write(buff, 0, buff.Length);
            }
            catch (Exception ex)
            {
                // The original failure is kept as the inner exception under a fixed message.
                throw new Exception("上传图片出错。", ex);
            }
            finally
            {
                // The stream is closed whether the write succeeded or not, which completes the
                // request body before the response is read.
                postStream.Close();
                postStream = null;
            }

            // 回传结果  
            StreamReader sr = null;
            string result = "";
            try
            {
                // GetResponse sends the request and waits for the reply. An error status throws
                // WebException, which the catch below wraps.
                sr = new StreamReader(post.GetResponse().GetResponseStream());
                result = sr.ReadToEnd();
                // The anonymous template only tells Json.NET the shape to read; a missing
                // upload_image_url field yields null.
                var type = new { upload_image_url = "image_address" };

                var obj = JsonConvert.DeserializeAnonymousType(result, type);


                return obj.upload_image_url;
            }
            catch (Exception ex)
            {
                throw new Exception("上传图片出错。", ex);
            }
            finally
            {
                // Cleanup runs on both success and failure, and only when the reader was created.
                if (sr != null)
                {
                    post.GetResponse().GetResponseStream().Close();
                    sr.Close();
                }
                sr = null;
            }
        }

        /// <summary>
        /// 接口ID：27
        /// 接口地址：http://api.t.163.com/statuses/upload.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：上传图片。
        /// </summary>
        /// <returns></returns>
        public Statues Upload(string fileName, byte[] fileBytes)
        {
            // Passes null text, so the composed status starts with the two separating spaces.
            return Upload(fileName, fileBytes, null);
        }

        public Statues Upload(string fileName, byte[] fileBytes, string text)
        {
            return Upload(fileName, fileBytes, text, 0d, 0d);
        }

        public Statues Upload(string fileName, byte[] fileBytes, string text, double lat, double longGeo)
        {
            return Upload(fileName, fileBytes, text, lat, longGeo, null);
        }

        public Statues Upload(string fileName, byte[] fileBytes, string text, double lat, double longGeo, string vid)
        {
            string url;
            // Null bytes mean fileName is a path to read from disk; otherwise fileName only labels
            // the multipart part.
            if (fileBytes == null)
            {
                url = UploadPic(fileName);
            }
            else
            {
                url = UploadPic(fileName, fileBytes);
            }

            // Posts text, two spaces and the image address as a new status; for example, "hi" and
            // address U give "hi  U", and a null text gives "  U". The combined string must stay
            // within Update's 163-unit limit, otherwise Update throws after the picture has
            // already been uploaded.
            return Update(new Statues { Text = text + "  " + url }, lat, longGeo, vid);
        }
        #endregion

        #region Users
        /// <summary>
        /// Looks up by screen name only; the other three identifiers are sent as null.
        /// </summary>
        public Users UserShow(string screen_name)
        {
            return UserShow(screen_name, null);
        }
        public Users UserShow(string screen_name, string id)
        {
            return UserShow(screen_name, id, null);
        }
        /// <summary>
        /// 接口ID：19
        /// 接口地址：http://api.t.163.com/users/show.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：获取用户资料，其中包含用户关注数、粉丝数及用户最新的一条微博内容。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Users UserShow(string screen_name, string id, string name)
        {
            return UserShow(screen_name, id, name, null);
        }

        /// <summary>
        /// All four identifiers are sent as given, and the reply is parsed as one user.
        /// </summary>
        public Users UserShow(string screen_name, string id, string name, string user_id)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/users/show.json")
                .AddParameter(
                   new Parameter("id", id),
                    new Parameter("screen_name", screen_name),
                    new Parameter("name", name),
                    new Parameter("user_id", user_id)
                    )
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：22
        /// 接口地址：http://api.t.163.com/statuses/friends.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回用户关注的用户列表。
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public List<Users> Friends(string screenName)
        {
            // Friends takes (screenName, userId, cursor) in that order and starts at cursor 1;
            // Followers below takes userId before screenName.
            return Friends(screenName, null, 1);
        }
        public List<Users> Friends(string userId, int cursor)
        {
            return Friends(null, userId, cursor);
        }

        /// <summary>
        /// 接口ID：22
        /// 接口地址：http://api.t.163.com/statuses/friends.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回用户关注的用户列表。
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public List<Users> Friends(string screenName, string userId, int cursor)
        {
            // The cursor is sent as a decimal string.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/statuses/friends.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName),
                new Parameter("cursor", cursor.ToString())
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // The reply wraps the list together with next/previous cursors. Only users is
                // returned, so callers page by passing the cursor themselves.
                var type = new { next_cursor = "1", users = new List<Users>(), previous_cursor = "-1" };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.users;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：20
        /// 接口地址：http://api.t.163.com/statuses/followers.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回关注用户的列表。
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public List<Users> Followers(string screenName)
        {
            // Followers puts userId first, so the screen name is passed as the second argument
            // here, the opposite of Friends.
            return Followers(null, screenName, 1);
        }

        public List<Users> Followers(string userId, int cursor)
        {
            return Followers(userId, null, cursor);
        }

        /// <summary>
        /// 接口ID：20
        /// 接口地址：http://api.t.163.com/statuses/followers.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回关注用户的列表。
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public List<Users> Followers(string userId, string screenName, int cursor)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/statuses/followers.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName),
                new Parameter("cursor", cursor.ToString())
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Same wrapper shape as Friends; the cursors are parsed but dropped.
                var type = new { next_cursor = "1", users = new List<Users>(), previous_cursor = "-1" };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.users;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：29
        /// 接口地址：http://api.t.163.com/users/suggestions.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回推荐用户信息（我关注的人关注的用户）
        /// </summary>
        /// <returns></returns>
        public List<Users> Suggestions()
        {
            // Defaults to count 30 with trim_user true.
            return Suggestions(30);
        }

        public List<Users> Suggestions(int count)
        {
            return Suggestions(count, true);
        }

        public List<Users> Suggestions(int count, bool trimUser)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/users/suggestions.json")
                .AddParameter(
                new Parameter("count", count.ToString()),
                new Parameter("trim_user", trimUser ? "true" : "false")
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Only the users array of the wrapper object is read.
                var type = new { users = new List<Users>() };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.users;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：28
        /// 接口地址：http://api.t.163.com/users/suggestions_i_followers.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回推荐用户信息(我关注的人)
        /// </summary>
        public List<Users> SuggestionsIFollowers()
        {
            return SuggestionsIFollowers(null);
        }

        public List<Users> SuggestionsIFollowers(string cursor)
        {
            // A null cursor is sent as given, and trim_user defaults to false here.
            return SuggestionsIFollowers(cursor, false);
        }

        public List<Users> SuggestionsIFollowers(string cursor, bool trimUser)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/users/suggestions_i_followers.json")
                .AddParameter(
                new Parameter("cursor", cursor),
                new Parameter("trim_user", trimUser ? "true" : "false")
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                var type = new { users = new List<Users>() };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.users;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：8
        /// 接口地址：http://api.t.163.com/friendships/create.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：关注某用户。
        /// </summary>
        /// <param name="screenName"></param>
        public Users FriendshipsCreate(string screenName)
        {
            return FriendshipsCreate(null, screenName);
        }

        public Users FriendshipsCreate(string userId, string screenName)
        {
            // Both identifiers are sent even when one is null; the reply is the followed user.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/friendships/create.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：9
        /// 接口地址：http://api.t.163.com/friendships/show.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：判断当前用户是否关注了指定用户或被指定用户关注
        /// </summary>
        /// <param name="targetId"></param>
        /// <param name="targetScreenName"></param>
        /// <returns></returns>
        public Friendship FriendshipsShow(string targetId, string targetScreenName)
        {
            return FriendshipsShow(targetId, targetScreenName, null);
        }

        public Friendship FriendshipsShow(string targetId, string targetScreenName, string sourceId)
        {
            return FriendshipsShow(targetId, targetScreenName, sourceId, null);
        }

        public Friendship FriendshipsShow(string targetId, string targetScreenName, string sourceId, string sourceScreenName)
        {
            // Empty strings count as missing, so at least one target identifier must be non-empty.
            // The source fields stay optional.
            if (string.IsNullOrEmpty(targetId) && string.IsNullOrEmpty(targetScreenName))
            {
                throw new ArgumentException("target_id 和 target_screen_name 不能同时为空。", "targetId/targetScreenName");
            }

            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/friendships/show.json")
                .AddParameter(
                new Parameter("source_id", sourceId),
                new Parameter("source_screen_name", sourceScreenName),
                new Parameter("target_id", targetId),
                new Parameter("target_screen_name", targetScreenName)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Friendship>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：10
        /// 接口地址：http://api.t.163.com/friendships/destroy.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：取消关注某用户。请求参数user_id、screen_name二者必选其一，且只能选其一。
        /// </summary>
        /// <param name="screenName"></param>
        /// <returns></returns>
        public Users FriendshipsDestroy(string screenName)
        {
            return FriendshipsDestroy(null, screenName);
        }

        public Users FriendshipsDestroy(string userId, string screenName)
        {
            // Same two identifiers as creating a friendship, sent by POST to the destroy endpoint.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/friendships/destroy.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }
        #endregion

        #region Statuses
        /// <summary>
        /// 接口ID：14
        /// 接口地址：http://api.t.163.com/statuses/topRetweets.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回最热微博列表。
        /// </summary>
        /// <returns></returns>
        public List<TopRetweets> TopRetweets()
        {
            // Defaults to type "oneHour" and size 50; the type string is sent unchecked.
            return TopRetweets("oneHour");
        }

        public List<TopRetweets> TopRetweets(int size)
        {
            return TopRetweets("oneHour", size);
        }

        public List<TopRetweets> TopRetweets(string type)
        {
            return TopRetweets(type, 50);
        }

        public List<TopRetweets> TopRetweets(string type, int size)
        {
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/statuses/topRetweets.json")
               .AddParameter(
               new Parameter("type", type),
               new Parameter("size", size.ToString())
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // The reply is a bare JSON array of TopRetweets.
                return JsonConvert.DeserializeObject<List<TopRetweets>>(response.ResponseText);
            }

            return null;
        }
        #endregion

        #region Trends
        /// <summary>
        /// 接口ID：15
        /// 接口地址：http://api.t.163.com/trends/recommended.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回推荐话题。
        /// </summary>
        /// <returns></returns>
        public List<Trend> TrendsRecommended()
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/trends/recommended.json")
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                // The list sits under a trends field of the reply object, and only the status is
                // checked before parsing.
                var type = new { trends = new List<Trend>() };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.trends;
            }

            return null;
        }
        #endregion

        #region DirectMessages
        /// <summary>
        /// 接口ID：31
        /// 接口地址：http://api.t.163.com/direct_messages.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回当前用户收到的最新私信列表。
        /// </summary>
        public List<DirectMessage> DirectMessages()
        {
            return DirectMessages(null);
        }

        public List<DirectMessage> DirectMessages(string sinceId)
        {
            // Defaults to 30 messages with no since id.
            return DirectMessages(sinceId, 30);
        }

        public List<DirectMessage> DirectMessages(string sinceId, int count)
        {
            OAuthRequest request = requestBase
                 .SetHttpMethod(HttpMethodType.Get)
               .SetUrl("http://api.t.163.com/direct_messages.json")
                 .AddParameter(
                 new Parameter("count", count.ToString()),
                 new Parameter("since_id", sinceId)
                 ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Both the received and the sent message lists are parsed directly from a bare
                // JSON array.
                return JsonConvert.DeserializeObject<List<DirectMessage>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：32
        /// 接口地址：http://api.t.163.com/direct_messages/sent.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回当前用户发送的最新私信列表。
        /// </summary>
        public List<DirectMessage> DirectMessageSent()
        {
            return DirectMessageSent(null);
        }

        public List<DirectMessage> DirectMessageSent(string sinceId)
        {
            return DirectMessageSent(sinceId, 30);
        }

        public List<DirectMessage> DirectMessageSent(string sinceId, int count)
        {
            OAuthRequest request = requestBase
                 .SetHttpMethod(HttpMethodType.Get)
               .SetUrl("http://api.t.163.com/direct_messages/sent.json")
                 .AddParameter(
                 new Parameter("count", count.ToString()),
                 new Parameter("since_id", sinceId)
                 ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<DirectMessage>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：33
        /// 接口地址：http://api.t.163.com/direct_messages/new.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：发送私信
        /// </summary>
        /// <param name="userName">接收人的帐户名称</param>
        /// <param name="text">消息内容</param>
        /// <returns></returns>
        public DirectMessage DirectMessageNew(string userName, string text)
        {
            // Neither the recipient nor the text is length-checked before sending.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/direct_messages/new.json")
                .AddParameter(
                new Parameter("user", userName),
                new Parameter("text", text)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<DirectMessage>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：34
        /// 接口地址：http://api.t.163.com/direct_messages/destroy/id
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：删除私信。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DirectMessage DirectMessageDestory(string id)
        {
            // The message id is formatted into the path, and no parameters are sent.
            OAuthRequest request = requestBase
                 .SetHttpMethod(HttpMethodType.Post)
               .SetUrl(string.Format("http://api.t.163.com/direct_messages/destroy/{0}.json", id))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<DirectMessage>(response.ResponseText);
            }

            return null;
        }

        #endregion

        #region Account
        /// <summary>
        /// 接口ID：2
        /// 接口地址：http://api.t.163.com/account/activate.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：激活邮箱
        /// </summary>
        public string Activate(string url, string nikeName, string realName, string mobile, string idNum)
        {
            // Only the four personal fields are sent.
            OAuthRequest request = requestBase
                 .SetHttpMethod(HttpMethodType.Post)
               .SetUrl("http://api.t.163.com/account/activate.json")
                 .AddParameter(
                 new Parameter("nick_name", nikeName),
                 new Parameter("real_name", realName),
                 new Parameter("mobile", mobile),
                 new Parameter("id_num", idNum)
                 ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && !string.IsNullOrEmpty(response.ResponseText))
            {
                // Template for Json.NET: all four fields are read as strings, and the initial
                // values are never returned.
                var type = new { id = "id", code = "", msg = "", error = "" };

                var result = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                // A 200 status returns the id field and any other status in this branch returns
                // the error field; either may be null if the JSON lacks it.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return result.id;
                }
                else
                {
                    return result.error;
                }
            }

            return null;
        }

        /// <summary>
        /// 接口ID：18
        /// 接口地址：http://api.t.163.com/account/update_profile.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：更新用户资料。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="nikeName"></param>
        /// <param name="realName"></param>
        /// <param name="description"></param>
        /// <param name="province"></param>
        /// <param name="city"></param>
        /// <returns></returns>
        public Users UpdateProfile(string url, string nikeName, string realName, string description, string province, string city)
        {
            // Sends five profile fields; the reply is parsed as the updated user.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/account/update_profile.json")
                .AddParameter(
                new Parameter("nick_name", nikeName),
                new Parameter("real_name", realName),
                new Parameter("description", description),
                new Parameter("province", province),
                new Parameter("city", city)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && !string.IsNullOrEmpty(response.ResponseText))
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：30
        /// 接口地址：http://api.t.163.com/account/update_profile_image.json
        /// 请求方式：POST
        /// 需要登录：是
        /// 功能说明：更新头像。
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public Users UpdateProfileImage(string image)
        {
            // image is a file path. The picture is uploaded first and the returned address is
            // posted as the image parameter, so an upload failure throws before the profile is
            // touched.
            string url = UploadPic(image);

            OAuthRequest request = requestBase
               .SetHttpMethod(HttpMethodType.Post)
             .SetUrl("http://api.t.163.com/account/update_profile_image.json")
               .AddParameter(
               new Parameter("image", url)
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && !string.IsNullOrEmpty(response.ResponseText))
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：35
        /// 接口地址：http://api.t.163.com/account/rate_limit_status.json
        /// 请求方式：GET
        /// 需要登录：是
        /// 功能说明：返回当前用户API的请求剩余流量。
        /// </summary>
        /// <returns></returns>
        public string RateLimitStatus()
        {
            OAuthRequest request = requestBase
               .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/account/rate_limit_status.json")
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Returns the raw JSON rather than a parsed object.
                return response.ResponseText;
            }

            // Failure yields string.Empty here, where most other methods return null.
            return string.Empty;
        }


        #endregion

        #region Favorite
        /// <summary>
        /// 接口ID：36
        /// 接口地址：http://api.t.163.com/favorites/id.json
        /// 功能说明：返回当前用户的收藏列表。
        /// 注意事项：请求方式：GET
        ///             需要登录：是
        /// </summary>
        public List<Statues> Favorites(string id)
        {
            // Defaults to count 30 with no since id; the id is formatted into the path.
            return this.Favorites(id, null, 30);
        }

        public List<Statues> Favorites(string id, int count)
        {
            return this.Favorites(id, null, count);
        }

        public List<Statues> Favorites(string id, string sinceId, int count)
        {
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/favorites/{0}.json", id))
              .AddParameter(new Parameter("count", count.ToString()),
                    new Parameter("since_id", sinceId)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：37
        /// 接口地址：http://api.t.163.com/favorites/create/id.json
        /// 功能说明：针对当前登录用户收藏指定微博。
        /// 注意事项：请求方式：POST
        ///             需要登录：是
        /// </summary>
        public Statues FavoritesCreate(string id)
        {
            // Both favorite calls send a parameterless POST with the id in the path.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl(string.Format("http://api.t.163.com/favorites/create/{0}.json", id))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：38
        /// 接口地址：http://api.t.163.com/favorites/destroy/id.json
        /// 功能说明：针对当前登录用户，删除其帐户收藏微博列表中的指定微博。
        /// 注意事项：请求方式：POST
        ///           需要登录：是
        /// </summary>
        public Statues FavoritesDestroy(string id)
        {
            OAuthRequest request = requestBase
               .SetHttpMethod(HttpMethodType.Post)
              .SetUrl(string.Format("http://api.t.163.com/favorites/destroy/{0}.json", id))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }

            return null;
        }
        #endregion

        #region Block
        /// <summary>
        /// 接口ID：41
        /// 接口地址：http://api.t.163.com/blocks/create.json
        ///  功能说明：拉黑一个用户，并且将一个验证了的用户举报、拉黑。对参数的处理请参看前面注意事项。
        ///  注意事项：通知参数说明参看首页。
        ///            请求方法：POST
        ///            需要登录：是
        /// </summary>
        public Users BlocksCreate(string userId, string screenName)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/blocks/create.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：42
        /// 接口地址：http://api.t.163.com/blocks/destroy.json
        /// 功能说明：解除拉黑一个用户。
        /// 注意事项：请求方法：POST
        ///            需要登录：是
        /// </summary>
        public Users BlocksDestroy(string userId, string screenName)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Post)
              .SetUrl("http://api.t.163.com/blocks/destroy.json")
                .AddParameter(
                new Parameter("user_id", userId),
                new Parameter("screen_name", screenName)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：40
        /// 接口地址：http://api.t.163.com/blocks/exists.json
        /// 功能说明：判断一个用户是否被拉黑。
        /// 注意事项：请求方法：POST
        ///           需要登录：是
        /// </summary>
        public Users BlocksExits(string userId, string screenName)
        {
            // Sent as POST with both identifiers, and the reply is parsed as a user.
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Post)
             .SetUrl("http://api.t.163.com/blocks/exists.json")
               .AddParameter(
               new Parameter("user_id", userId),
               new Parameter("screen_name", screenName)
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：39
        /// 接口地址：http://api.t.163.com/blocks/blocking.json
        /// 功能说明：返回用户被当前登录用户拉黑的黑名单。
        /// 注意事项：可选参数include_entities，为了和新浪微博接口兼容，此接口不返回"昵称"
        ///           请求方法：GET
        ///           需要登录：是         
        /// </summary>
        public List<Users> Blocking()
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/blocks/blocking.json")
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                // Only the status is checked before the bare user array is parsed.
                return JsonConvert.DeserializeObject<List<Users>>(response.ResponseText);
            }

            return null;
        }
        #endregion

        #region Location Time Line And Venues
        /// <summary>
        /// 接口ID：23
        /// 接口地址：http://api.t.163.com/location/venues.json
        /// 功能说明：获取某一地理位置的基本信息，根据需要可以让“更多”按钮通过此接口获取更多参考地点。
        /// 注意事项：请求方式：GET
        ///         需要登录：否
        /// </summary>
        public List<Venue> GetVenues(double lat, double longGeo, string q)
        {
            // Defaults to count 30.
            return GetVenues(lat, longGeo, q, 30);
        }

        public List<Venue> GetVenues(double lat, double longGeo, string q, int count)
        {
            // Coordinates are formatted with the invariant culture, so a period is always the
            // decimal separator.
            OAuthRequest request = requestBase
              .SetHttpMethod(HttpMethodType.Get)
              .SetUrl("http://api.t.163.com/location/venues.json")
                .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)),
                new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)),
                new Parameter("count", count.ToString()),
                new Parameter("q", q)
                ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // The venues sit under a venues field of the reply object.
                var type = new { venues = new List<Venue>() };

                var obj = JsonConvert.DeserializeAnonymousType(response.ResponseText, type);

                return obj.venues;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：51
        /// 接口地址：http://api.t.163.com/statuses/location_timeline.json?lat=30.27999&long=120.02999
        /// 功能说明：获取当前位置下的最新20条微博。
        /// 注意事项：在接口不含其他参数的情况，会返回当前位置下最新的20条微博微博。可选参数，vid则返回当前场所下id列表；count可以自定义返回的数量。
        /// </summary>
        public List<Statues> LocationTimeLine(string vid)
        {
            // With only a venue id, latitude and longitude are still sent as "0".
            return LocationTimeLine(0, 0, vid);
        }

        public List<Statues> LocationTimeLine(double lat, double longGeo)
        {
            return LocationTimeLine(lat, longGeo, null);
        }

        public List<Statues> LocationTimeLine(double lat, double longGeo, string vid)
        {
            return LocationTimeLine(lat, longGeo, vid, null);
        }

        public List<Statues> LocationTimeLine(double lat, double longGeo, string vid, string sinceId)
        {
            return LocationTimeLine(lat, longGeo, vid, sinceId, null);
        }

        public List<Statues> LocationTimeLine(double lat, double longGeo, string vid, string sinceId, string maxId)
        {
            return LocationTimeLine(lat, longGeo, vid, sinceId, maxId, 30);
        }

        public List<Statues> LocationTimeLine(double lat, double longGeo, string vid, string sinceId, string maxId, int count)
        {
            // All six values are sent. Coordinates use the invariant culture, so 120.02999 stays
            // "120.02999" whatever the current culture is.
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/statuses/location_timeline.json")
               .AddParameter(
               new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)),
               new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)),
               new Parameter("vid", vid),
               new Parameter("count", count.ToString()),
               new Parameter("since_id", sinceId),
               new Parameter("max_id", maxId)
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        #endregion

        #region Search
        /// <summary>
        /// 接口ID：43
        /// 接口地址：http://api.t.163.com/search.json
        /// 功能说明：搜索用户及微博。
        /// 注意事项：返回的数据格式为：{"statuses":[],"users":[]}；如果返回XML格式的数据，由于是java写成的接口，无法定义类似json数组的标签，它会自动生成一个“arrayItem”的标签并附加上序列编号，作为statuses和users的根节点，希望注意。对URL参数中文字符编码的处理请参考前面编码注意事项。
        ///          请求方式：GET
        ///          需要登录：否
        /// </summary>
        public string Search(string q, int page, int perPage)
        {
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/search.json")
               .AddParameter(
               new Parameter("q", q),
               new Parameter("page", page.ToString()),
               new Parameter("per_page", perPage.ToString())
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                // Returns the body unparsed, leaving the statuses and users arrays to the caller;
                // a failed status returns null.
                return response.ResponseText;
            }

            return null;
        }

        /// <summary>
        /// 接口ID：44
        /// 接口地址：http://api.t.163.com/statuses/search.json
        /// 功能说明：按关键字搜索微博并返回微博数据。
        /// 注意事项：程序开放的模糊搜索。关于中文编码问题，本接口和所有需要编码的可选参数一样参见首页编码说明。
        ///           请求方式：GET
        ///           需要登录：否
        /// </summary>
        public List<Statues> SearchStatus(string q)
        {
            // Defaults to page 1, 20 per page and trim_user true.
            return SearchStatus(q, 1);
        }

        public List<Statues> SearchStatus(string q, int page)
        {
            return SearchStatus(q, page, 20);
        }

        public List<Statues> SearchStatus(string q, int page, int perPage)
        {
            return SearchStatus(q, page, perPage, true);
        }

        public List<Statues> SearchStatus(string q, int page, int perPage, bool trimUse)
        {
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/statuses/search.json")
               .AddParameter(
               new Parameter("q", q),
               new Parameter("page", page.ToString()),
               new Parameter("per_page", perPage.ToString()),
               new Parameter("trim_user", trimUse ? "true" : "false")
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Parses a bare array of statuses.
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }

            return null;
        }

        /// <summary>
        /// 接口ID：45
        /// 接口地址：http://api.t.163.com/users/search.json
        /// ：按关键字搜索用户并返回用户信息
        /// 注意事项：模糊搜索
        ///           请求方式：GET
        ///           需要登录：否
        /// </summary>
        public List<Users> SearchUser(string q)
        {
            // Defaults to page 1 with 20 results per page.
            return SearchUser(q, 1);
        }

        public List<Users> SearchUser(string q, int page)
        {
            return SearchUser(q, page, 20);
        }

        public List<Users> SearchUser(string q, int page, int perPage)
        {
            OAuthRequest request = requestBase
             .SetHttpMethod(HttpMethodType.Get)
             .SetUrl("http://api.t.163.com/users/search.json")
               .AddParameter(
               new Parameter("q", q),
               new Parameter("page", page.ToString()),
               new Parameter("per_page", perPage.ToString())
               ).CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // Parses a bare array of users.
                return JsonConvert.DeserializeObject<List<Users>>(response.ResponseText);
            }

            return null;
        }
        #endregion

        #region
        /// <summary>
        /// Generic call for any endpoint: the caller supplies the URL, method and parameters, and
        /// gets the raw body back, or null on failure. It still needs requestBase, so
        /// VerifyCredentials must have succeeded first.
        /// </summary>
        public string CommonTask(string url, HttpMethodType type, params Parameter[] parameters)
        {
            OAuthRequest request = requestBase
              .SetHttpMethod(type)
              .SetUrl(url)
                .AddParameter(parameters)
                .CommitRequest();

            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess)
            {
                return response.ResponseText;
            }

            return null;
        }
        #endregion
    }
}
