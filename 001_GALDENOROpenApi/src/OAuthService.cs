/*
 * Wraps an OAuth 1.0 microblog HTTP API in a single stateful client. The constructor stores the
 * consumer key and secret. GetRequestToken, GetAuthorizationURL and GetAccessToken then walk the
 * three-legged token exchange, and VerifyCredentials checks the access token and builds the shared
 * requestBase template. Almost every API method chains SetHttpMethod, SetUrl and AddParameter onto
 * requestBase, calls CommitRequest and GetResponse, and deserializes the JSON body with Json.NET,
 * returning null when the response isn't successful. The calls therefore need this order: token
 * exchange, then VerifyCredentials, then the API methods, with only GetPublicTimeLine able to run
 * earlier. Image posts go through a hand-built multipart upload whose returned image URL is
 * appended to the status text.
 */
using System.Collections.Generic;
using System.Net;
using GALDENOR.Open.Api.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace GALDENOR.Open.Api
{
    public class OAuthService
    {
        #region Fields

        /// <summary>
        /// Consumer key and secret from the constructor. Every request this class sends is signed
        /// with them: the token legs, the verify call, the upload and everything built from
        /// requestBase.
        /// </summary>
        Consumer consumer;
        /// <summary>
        /// Temporary token pair filled by GetRequestToken. GetAuthorizationURL reads its Token, and
        /// GetAccessToken signs with it to trade it for the access token.
        /// </summary>
        RequestToken requestToken;
        /// <summary>
        /// Token pair filled by GetAccessToken. VerifyCredentials, GetPublicTimeLine and UploadPic
        /// sign with it. requestBase is created from whatever value this holds when
        /// VerifyCredentials succeeds, so a new token needs another VerifyCredentials call to reach
        /// requestBase.
        /// </summary>
        AccessToken accessToken;
        /// <summary>
        /// Holds the verifier last given to GetAccessToken. The header there is built from the same
        /// argument, so this copy only feeds the Verifier property.
        /// </summary>
        string verifier;
        /// <summary>
        /// Realm placed in the headers of both token legs and the upload, and copied into
        /// requestBase by VerifyCredentials. The verify request itself is built without SetRealm.
        /// Because it is internal, code in the assembly can change it before those calls.
        /// </summary>
        internal string realm = "tGoose";
        /// <summary>
        /// Request template reused by the API methods. It stays null until VerifyCredentials gets a
        /// successful, non-empty response. Every method except GetPublicTimeLine dereferences it
        /// without a null check, so they all need that call first.
        /// </summary>
        OAuthRequest requestBase;

        #endregion

        #region Properties

        internal Consumer Consumer
        {
            get { return consumer; }
            set { consumer = value; }
        }

        internal RequestToken RequestToken
        {
            get { return requestToken; }
            set { requestToken = value; }
        }

        internal AccessToken AccessToken
        {
            get { return accessToken; }
            set { accessToken = value; }
        }

        internal string Verifier
        {
            get { return verifier; }
            set { verifier = value; }
        }

        /// <summary>
        /// Set only by a successful VerifyCredentials. A failed verification returns null but keeps
        /// any earlier value here.
        /// </summary>
        public Users LogonUser { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Only stores the consumer credentials; nothing goes over the network until
        /// GetRequestToken.
        /// </summary>
        public OAuthService(string consumerKey, string consumerSecret)
        {
            Consumer = new Consumer(consumerKey, consumerSecret);
        }

        #endregion

        /// <summary>
        /// Starts the exchange with GET and no proxy. The resulting pair lands in RequestToken
        /// instead of being returned.
        /// </summary>
        public void GetRequestToken()
        {
            GetRequestToken(HttpMethodType.Get);
        }

        /// <summary>
        /// Same as the full overload with no proxy.
        /// </summary>
        public void GetRequestToken(HttpMethodType type)
        {
            GetRequestToken(null, type);
        }
        /// <summary>
        /// First leg: the header is signed with the consumer alone, since no token exists yet.
        /// </summary>
        public void GetRequestToken(WebProxy proxy, HttpMethodType type)
        {
            string header = OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/oauth/request_token", null, type, Consumer);
            HttpWebRequest request
                = WebRequest.Create("http://api.t.163.com/oauth/request_token") as HttpWebRequest;
            // Any HttpMethodType other than Post is sent as GET.
            request.Method = type == HttpMethodType.Post ? "POST" : "GET";
            request.Headers["Authorization"] = header;
            // A null proxy leaves the request's default proxy handling in place.
            if (proxy != null)
            {
                request.Proxy = proxy;
            }

            // HttpWebRequest.GetResponse throws WebException for error status codes, so a rejected
            // consumer surfaces as an exception here, not as an empty token.
            OAuthResponse response = new OAuthResponse(request.GetResponse() as HttpWebResponse);
            // The body is expected as OAuth form-encoded key/value pairs, which ParseParameters
            // turns into Parameter items.
            List<Parameter> list = response.ResponseText.ParseParameters();
            // Both oauth_token and oauth_token_secret must be in the response. List.Find yields
            // default(Parameter) for a missing key before Value is read.
            RequestToken
                = new RequestToken(
                    list.Find(p => p.Key == "oauth_token").Value
                    , list.Find(p => p.Key == "oauth_token_secret").Value);
        }

        /// <summary>
        /// Needs GetRequestToken first, because the URL carries RequestToken.Token. The callback is
        /// URL-encoded so characters such as ? and &amp; inside it stay one query value instead of
        /// splitting the query string.
        /// </summary>
        public string GetAuthorizationURL(string callback)
        {
            // The token is inserted without encoding; only the callback goes through UrlEncode.
            return string.Format("{0}?oauth_token={1}&oauth_callback={2}", "http://api.t.163.com/oauth/authenticate", RequestToken.Token
                , callback.UrlEncode());
        }

        /// <summary>
        /// Variant without a callback that targets the authorize endpoint instead of authenticate.
        /// </summary>
        public string GetAuthorizationURL()
        {
            return string.Format("{0}?oauth_token={1}", "http://api.t.163.com/oauth/authorize", RequestToken.Token);
        }

        /// <summary>
        /// Defaults to GET and no proxy.
        /// </summary>
        public void GetAccessToken(string verifier)
        {
            GetAccessToken(verifier, HttpMethodType.Get);
        }

        /// <summary>
        /// Same as the full overload with no proxy.
        /// </summary>
        public void GetAccessToken(string verifier, HttpMethodType type)
        {
            GetAccessToken(verifier, null, type);
        }

        /// <summary>
        /// Second leg: the header is signed with the consumer, the request token and the verifier,
        /// so GetRequestToken and the user's authorization must come first.
        /// </summary>
        public void GetAccessToken(string verifier, WebProxy proxy, HttpMethodType type)
        {
            // Kept only for the Verifier property; the header below takes the argument directly.
            Verifier = verifier;
            string header = OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/oauth/access_token"
                , string.Empty, type, Consumer, RequestToken, verifier);
            HttpWebRequest request
                = WebRequest.Create("http://api.t.163.com/oauth/access_token") as HttpWebRequest;
            request.Method = type == HttpMethodType.Post ? "POST" : "GET";
            request.Headers["Authorization"] = header;
            if (proxy != null)
            {
                request.Proxy = proxy;
            }
            // As in the first leg, an error status throws WebException from GetResponse.
            OAuthResponse response = new OAuthResponse(request.GetResponse() as HttpWebResponse);
            List<Parameter> list = response.ResponseText.ParseParameters();
            // This pair becomes the credential for VerifyCredentials and, through it, for
            // requestBase. RequestToken is left unchanged.
            AccessToken
                = new AccessToken(
                    list.Find(p => p.Key == "oauth_token").Value
                    , list.Find(p => p.Key == "oauth_token_secret").Value);
        }

        /// <summary>
        /// Confirms the access token by fetching the current user. On success it also builds
        /// requestBase, which gates almost every other API method.
        /// </summary>
        public Users VerifyCredentials()
        {
            // This one-off request has no SetRealm, SetRetryCount or status-code condition, unlike
            // the requestBase template built below.
            OAuthRequest request = OAuthRequest.Create(Consumer, AccessToken);
            request = request
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/account/verify_credentials.json")
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            // Needs both IsSuccess and a non-empty body. A successful but empty reply leaves
            // requestBase and LogonUser untouched and returns null.
            if (response.IsSuccess && !string.IsNullOrEmpty(response.ResponseText))
            {
                // Template for later calls: realm set, retry count 0, a predicate matching status
                // codes 500 and above passed to SetIgnoreStatusCodeCondition, and GET as the
                // starting method. Methods that never call SetHttpMethod rely on the method
                // requestBase holds.
                requestBase = OAuthRequest.Create(Consumer, AccessToken)
                    .SetRealm(realm)
                    .SetRetryCount(0)
                    .SetIgnoreStatusCodeCondition(code => code >= 500)
                    .SetHttpMethod(HttpMethodType.Get);
                // The same Users object is stored in LogonUser and returned.
                LogonUser
                    = JsonConvert.DeserializeObject<Users>(response.ResponseText);
                return LogonUser;
            }
            else
            {
                // Failure is reported only as null; LogonUser keeps its previous value.
                return null;
            }
        }

        /// <summary>
        /// The one timeline usable before VerifyCredentials. It falls back to a fresh request built
        /// from Consumer and AccessToken when requestBase is null, and it sets no HTTP method of
        /// its own.
        /// </summary>
        public List<Statues> GetPublicTimeLine(bool trimUser = false)
        {
            // trim_user is sent as the lowercase text "true" or "false", the form every method
            // here uses for boolean flags.
            OAuthRequest request = (requestBase ?? OAuthRequest.Create(Consumer, AccessToken)).SetUrl("http://api.t.163.com/statuses/public_timeline.json").AddParameter(new Parameter("trim_user", trimUser ? "true" : "false")).CommitRequest();
            OAuthResponse response = request.GetResponse();
            // A successful response with a null body returns null rather than being parsed.
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the authenticated user's home timeline. sinceId and maxId default to empty strings
        /// and are added as parameters even when empty.
        /// </summary>
        public List<Statues> GetHomeTimeLine(int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // Only the upper bound is checked: 200 is sent as "200", and 201 throws
            // ArgumentException naming count before any request is built. Zero or negative values
            // pass through unchecked.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            // No SetHttpMethod here, so the method comes from requestBase.
            OAuthRequest request = requestBase
                .SetUrl("http://api.t.163.com/statuses/home_timeline.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The id goes into the URL path through string.Format. Unlike the home timeline, count is
        /// not capped here.
        /// </summary>
        public List<Statues> GetRetweets(string id, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // The order of AddParameter calls differs from other methods; nothing here depends on
            // it.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/retweets/{0}.json", id))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId))
                 .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false")).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same shape and 200 cap as GetHomeTimeLine, against the mentions endpoint.
        /// </summary>
        public List<Statues> GetMentions(int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            OAuthRequest request = requestBase
                .SetUrl("http://api.t.163.com/statuses/mentions.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /*返回用户发表微博中的最新n条，返回结果会包含用户的头像、基本资料和用户发表的最新n条微博信息 */
        public List<Statues> GetUserTimeLine(string userId = "", string name = "",
            string screenName = "", bool trimUser = true, int count = 30,
            string sinceId = "", string maxId = "")
        {
            // All three user identifiers are added even when left empty, so callers normally fill
            // just one. Unlike the other timelines, count has no cap.
            OAuthRequest request = requestBase
                .SetUrl("http://api.t.163.com/statuses/user_timeline.json")
                .AddParameter(new Parameter("name", name))
                .AddParameter(new Parameter("screen_name", screenName))
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Each item in this response wraps the status under retweeted_status, so the list is
        /// unwrapped before it is returned. maxId and trimUser are not offered here.
        /// </summary>
        public List<Statues> GetRetweetsOfMe(int count = 30, string sinceId = "")
        {
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            OAuthRequest request
                = requestBase
                    .SetUrl("http://api.t.163.com/statuses/retweets_of_me.json")
                    .AddParameter(new Parameter("count", count.ToString()))
                    .AddParameter(new Parameter("since_id", sinceId))
                    .CommitRequest();
            OAuthResponse response = request.GetResponse();

            if (response.IsSuccess && response.ResponseText != null)
            {
                // These anonymous objects are only a template that tells Json.NET the element
                // shape. The placeholder values are never read. Both elements share one anonymous
                // type because their property names and types match.
                var definition = new { created_at = "created_at", retweeted_status = new Statues() };
                var secondDefinition = new { created_at = "created_at1", retweeted_status = new Statues() };
                // The array gives DeserializeAnonymousType an array-of-anonymous-type target, so a
                // JSON array of items parses directly.
                var definitions = new[] { definition, secondDefinition };
                // Only created_at and retweeted_status are read from each item. An item without
                // retweeted_status gets null there, and that null goes into the returned list.
                var retweets = JsonConvert.DeserializeAnonymousType(response.ResponseText, definitions);
                List<Statues> list = new List<Statues>();
                // Keeps the server's order and drops created_at.
                foreach (var retweet in retweets)
                {
                    list.Add(retweet.retweeted_status);
                }
                return list;
            }
            // Reached when the response failed or the body is null.
            return null;
        }

        /// <summary>
        /// Comments written by the current user, capped at 200 like the home timeline. The result
        /// is typed as a Statues list.
        /// </summary>
        public List<Statues> GetCommentsByMe(int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            OAuthRequest request = requestBase
                .SetUrl(
                "http://api.t.163.com/statuses/comments_by_me.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Comments received by the current user, with the same 200 cap and parameters as
        /// GetCommentsByMe.
        /// </summary>
        public List<Statues> GetCommentsToMe(int count = 30, bool trimUser = true,
            string sinceId = "", string maxId = "")
        {
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            OAuthRequest request
                = requestBase
                    .SetUrl("http://api.t.163.com/statuses/comments_to_me.json")
                    .AddParameter(new Parameter("count", count.ToString()))
                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                    .AddParameter(new Parameter("since_id", sinceId))
                    .AddParameter(new Parameter("max_id", maxId))
                    .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && response.ResponseText != null)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 发表一条微博
        /// </summary>
        /// <param name="lat">有效范围:-90.0到+90.0，+表示北纬</param>
        /// <param name="longGeo">有效范围:-180.0到+180.0，+表示东经</param>
        /// <param name="vid">POI地点ID</param>
        public Statues Update(Statues statues, double lat = 0, double longGeo = 0, string vid = "")
        {
            // statues must be non-null because its Text is read directly. Coordinates use
            // InvariantCulture, so 31.5 is sent as "31.5" even under a culture that writes decimal
            // commas. With the defaults, lat and long go out as "0" and an empty vid is still
            // added.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/statuses/update.json")
                .AddParameter(new Parameter("status", statues.Text))
                .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("vid", vid))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();
            // Unlike the timelines, the body is not tested for null before parsing.
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 回复微博
        /// </summary>
        public Statues Reply(string id, Statues statues, string isRetweet = "0", string isCommentToRoot = "0")
        {
            // The isRetweet and isCommentToRoot flags are strings passed through as given,
            // defaulting to "0", rather than the "true"/"false" form used for trim_user.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/statuses/reply.json")
                .AddParameter(new Parameter("id", id))
                .AddParameter(new Parameter("status", statues.Text))
                .AddParameter(new Parameter("is_retweet", isRetweet))
                .AddParameter(new Parameter("is_comment_to_root", isCommentToRoot))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 转发微博
        /// </summary>
        /// <param name="statues">通过POST提交的文本，文本长度为1到140个字节（UTF-8编码，即中文和英文都算1个字节）</param>
        public Statues Retweet(string id, string isComment = "0", string isCommentToRoot = "0", Statues statues = null)
        {
            // The id goes both into the path and into an id parameter. A null statues sends a
            // fixed default text instead of failing.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl(string.Format("http://api.t.163.com/statuses/retweet/{0}.json", id))
                 .AddParameter(new Parameter("id", id))
                 .AddParameter(new Parameter("status", statues == null ? "转发微博" : statues.Text))
                .AddParameter(new Parameter("is_comment", isComment))
                .AddParameter(new Parameter("is_comment_to_root", isCommentToRoot))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取单条微博消息
        /// </summary>
        public Statues Show(string id)
        {
            // The id appears in the path and again as an id parameter, as in Retweet.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/show/{0}.json", id))
                 .AddParameter(new Parameter("id", id))
                 .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 返回一条微博最新的n条评论
        /// </summary>
        public List<Statues> Comments(string id, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // Returns the newest comments on status id. count is not capped here.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/comments/{0}.json", id))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                .CommitRequest();

            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 删除自己某条微博
        /// </summary>
        /// <param name="id">要删除的微博id</param>
        public Statues Destroy(string id)
        {
            // POST with the id only in the path and no body parameters. The deleted status is
            // parsed from the reply.
            OAuthRequest request = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl(string.Format("http://api.t.163.com/statuses/destroy/{0}.json", id))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 返回转微博消息表
        /// </summary>
        public List<Statues> GetRetweetedBy(string id, int count = 30)
        {
            // Despite the name, the reply is parsed as a Statues list. count is sent without a
            // bound check.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/statuses/{0}/retweeted_by.json", id))
                .AddParameter(new Parameter("count", count.ToString()))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        #region upload

        /// <summary>
        /// Reads the whole file into memory and delegates. The full path is passed on as the
        /// multipart filename, so any directories appear in it. A missing file throws from
        /// File.ReadAllBytes before any request is made.
        /// </summary>
        string UploadPic(string filePath)
        {
            return UploadPic(filePath, File.ReadAllBytes(filePath));
        }

        /// <summary>
        /// Posts the image as a hand-built multipart/form-data body and returns the image URL from
        /// the JSON reply. Both Upload overloads and UpdateProfileImage call it before their own
        /// request.
        /// </summary>
        string UploadPic(string fileName, byte[] fileBytes)
        {
            // A fresh Guid string (hex digits and hyphens) serves as the part boundary, so it is
            // very unlikely to occur inside the image bytes.
            string boundary
                = Guid.NewGuid().ToString();
            HttpWebRequest requestWeibo
                = (HttpWebRequest)WebRequest.Create("http://api.t.163.com/statuses/upload.json");
            requestWeibo.PreAuthenticate = true;
            requestWeibo.AllowWriteStreamBuffering = true;

            requestWeibo.Method = "POST";
            // Signed with an empty parameter string. Multipart fields are not form-encoded, so
            // under OAuth 1.0 they do not enter the signature base string.
            string header =
                OAuthUtility.GenerateAuthorizationHeader(realm, "http://api.t.163.com/statuses/upload.json",
                string.Empty, HttpMethodType.Post,
                Consumer, AccessToken);
            requestWeibo.Headers.Add("Authorization", header);
            // Each part opens with "--" plus the boundary; the footer adds a trailing "--" to mark
            // the end of the body.
            string separator
                = string.Format("--{0}", boundary);
            string footer
                = string.Format("--{0}--", boundary);

            StringBuilder formdataRequest
                = new StringBuilder();
            // The Content-Type header must name the same boundary the body uses, or the parts
            // cannot be split.
            requestWeibo.ContentType
                = string.Format("multipart/form-data; boundary={0}", boundary);
            // The first part carries the consumer key as plain text and has no Content-Disposition
            // line.
            formdataRequest.AppendLine(separator);
            formdataRequest.AppendLine("Content-Type: text/plain; charset=US-ASCII");
            formdataRequest.AppendLine("Content-Transfer-Encoding: 8bit");
            formdataRequest.AppendLine();
            formdataRequest.AppendLine(Consumer.ConsumerKey);
            formdataRequest.AppendLine(separator);
            // The second part is the file field named pic. Its filename is written verbatim, so
            // quotes inside fileName end up inside the header.
            string fmt
                = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"",
                "pic", fileName);
            // ISO-8859-1 maps each byte 0–255 to exactly one character and back. Turning the file
            // into a string here and back into bytes below therefore gives identical bytes: 0xFF
            // becomes 'ÿ' and returns as 0xFF. UTF-8 would alter bytes of 0x80 and above.
            string datatemp
                = Encoding.GetEncoding("iso-8859-1").GetString(fileBytes);
            formdataRequest.AppendLine(fmt);
            formdataRequest.AppendLine("Content-Type: application/octet-stream; charset=UTF-8");
            formdataRequest.AppendLine("Content-Transfer-Encoding: binary");
            formdataRequest.AppendLine();
            // AppendLine after the data adds the line break that must precede the closing
            // delimiter. AppendLine writes Environment.NewLine, which is CRLF on Windows, as
            // multipart framing expects.
            formdataRequest.AppendLine(datatemp);
            formdataRequest.AppendLine(footer);
            // The whole body goes through the same Latin-1 encoding. The file bytes survive
            // unchanged, but characters in the filename outside Latin-1 become '?'.
            byte[] buffer
                = Encoding.GetEncoding("iso-8859-1").GetBytes(formdataRequest.ToString());
            // ContentLength has to be the exact byte count and must be set before
            // GetRequestStream; HttpWebRequest rejects changes to it once the request has started.
            requestWeibo.ContentLength = buffer.Length;

            // Opening the request stream connects before the body is written.
            Stream stream = requestWeibo.GetRequestStream();
            // A failed write is rethrown as a general Exception wrapping the original, and the
            // finally block still closes the stream.
            try
            {
                stream.Write(buffer, 0, buffer.Length);
            }
            catch (Exception ex)
            {
                throw new Exception("上传图片出错。", ex);
            }
            finally
            {
                stream.Close();
                stream = null;
            }
            StreamReader reader = null;
            string result = "";
            try
            {
                // An error status makes GetResponse throw WebException, which the catch below
                // wraps like a write failure.
                reader = new StreamReader(requestWeibo.GetResponse().GetResponseStream());
                result = reader.ReadToEnd();
                // Only upload_image_url is read; "image_address" is merely a placeholder that
                // fixes the property type as string. A reply without that field yields null as the
                // URL.
                var definition = new { upload_image_url = "image_address" };
                var first = JsonConvert.DeserializeAnonymousType(result, definition);
                return first.upload_image_url;
            }
            catch (Exception ex)
            {
                // JSON parsing errors are wrapped with the same message as network errors.
                throw new Exception("上传图片出错。", ex);
            }
            finally
            {
                // A null reader means GetResponse or the reader constructor failed, so there is
                // nothing to close.
                if (reader != null)
                {
                    // Closes the response stream and then the reader.
                    requestWeibo.GetResponse().GetResponseStream().Close();
                    reader.Close();
                }
                reader = null;
            }
        }

        /// <summary>
        /// 发表一条包含图片的微博消息
        /// </summary>
        public Statues Upload(string filePath, string text = "", double lat = 0, double longGeo = 0, string vid = "")
        {
            // Upload failures throw here, before any status is posted.
            string imgUrl = UploadPic(filePath);//图片上传处理过程
            // The image URL is appended after two spaces, so text "hi" and URL U post "hi  U". The
            // default empty text posts "  U".
            return Update(new Statues() { Text = text + "  " + imgUrl }, lat, longGeo, vid);
        }

        /// <summary>
        /// The fileName is only the multipart filename; the bytes come from fileBytes, and nothing
        /// is read from disk.
        /// </summary>
        public Statues Upload(string fileName, byte[] fileBytes, string text = "", double lat = 0, double longGeo = 0, string vid = "")
        {
            string imgUrl = UploadPic(fileName, fileBytes);//图片上传处理过程
            return Update(new Statues() { Text = text + "  " + imgUrl }, lat, longGeo, vid);
        }

        #endregion

        /// <summary>
        /// screen_name is positional, but all four identifiers are added even when empty, so any
        /// one of them can select the user.
        /// </summary>
        public Users UserShow(string screen_name, string id = "", string name = "", string user_id = "")
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/users/show.json")
                .AddParameter(new Parameter("id", id))
                .AddParameter(new Parameter("screen_name", screen_name))
                .AddParameter(new Parameter("name", name))
                .AddParameter(new Parameter("user_id", user_id))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 列出关注人列表
        /// </summary>
        public List<Users> Friends(string userId = "", string screenName = "", int cursor = 1)
        {
            // Lists the users this account follows. cursor defaults to 1 and is sent as text.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/statuses/friends.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName))
                .AddParameter(new Parameter("cursor", cursor.ToString()))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                // The reply is an object wrapping the users array. total_number and next_cursor
                // are parsed but dropped, so only the users list reaches the caller.
                var definition = new { total_number = "1", users = new List<Users>(), next_cursor = "-1" };

                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).users;
            }
            else
            {
                return null;
            }
        }

        //获取粉丝者列表
        public List<Users> Followers(string userId = "", string screenName = "", int cursor = 1)
        {
            // Same request shape and wrapper as Friends, against the followers endpoint.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/statuses/followers.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName))
                .AddParameter(new Parameter("cursor", cursor.ToString())).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {

                // As in Friends, next_cursor is parsed and then discarded.
                var definition = new { total_number = "1", users = new List<Users>(), next_cursor = "-1" };
                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).users;
            }
            else
            {
                return null;
            }
        }

        // 获取所有候选关注列表
        public List<Users> Suggestions(int count = 30, bool trimUser = false)
        {
            // The reply wraps the list in a users property, which is unwrapped before returning.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/users/suggestions.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false")).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                var definition = new { users = new List<Users>() };
                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).users;
            }
            else
            {
                return null;
            }
        }

        //获取推荐关注
        public List<Users> SuggestionsIFollowers(string cursor, bool trimUser = false)
        {
            // cursor is a string here, passed through unchanged, unlike the int cursor of Friends.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/users/suggestions_i_followers.json")
                .AddParameter(new Parameter("cursor", cursor))
                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false")).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                var definition = new { users = new List<Users>() };
                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).users;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 关注某用户
        /// </summary>
        public Users FriendshipsCreate(string userId = "", string screenName = "")
        {
            // Both identifiers are added even when empty, and nothing checks that one of them is
            // given, unlike FriendshipsShow.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/friendships/create.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取两个用户之间的关注关系
        /// </summary>
        /// <param name="targetId">要查询关注关系的用户ID</param>
        /// <param name="targetScreenName">要查询关注关系的用户电邮名</param>
        /// <param name="sourceId">当前登录账户名</param>
        /// <param name="sourceScreenName">当前登录账户名</param>
        public Friendship FriendshipsShow(string targetId = "", string targetScreenName = "", string sourceId = "", string sourceScreenName = "")
        {
            // IsNullOrWhiteSpace treats null, "" and "  " alike as missing. The exception is
            // thrown before any request, and its parameter name lists both arguments.
            if (string.IsNullOrWhiteSpace(targetId) && string.IsNullOrWhiteSpace(targetScreenName))
            {
                throw new ArgumentNullException("targetId/targetScreenName", "target_id 和 target_screen_name 不能同时为空。");
            }
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/friendships/show.json")
                .AddParameter(new Parameter("source_id", sourceId))
                .AddParameter(new Parameter("source_screen_name", sourceScreenName))
                .AddParameter(new Parameter("target_id", targetId))
                .AddParameter(new Parameter("target_screen_name", targetScreenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Friendship>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取消关注某用户
        /// </summary>
        public Users FriendshipsDestroy(string userId = "", string screenName = "")
        {
            // Same request shape as FriendshipsCreate, against the destroy endpoint.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/friendships/destroy.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 获取24小时或7天内热門轉發榜
        /// </summary>
        /// <param name="type">获取最近24小时内转发排行：oneHour 获取最近7天内转发排行：oneWeek</param>
        /// <param name="size">希望返回排行榜用户数量</param>
        public List<TopRetweets> TopRetweets(string type = "oneHour", int size = 50)
        {
            // size is sent as text without bounds, and type is passed through as given.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/statuses/topRetweets.json")
                .AddParameter(new Parameter("type", type))
                .AddParameter(new Parameter("size", size.ToString()))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<TopRetweets>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取系统推荐话题
        /// </summary>
        public List<Trend> TrendsRecommended()
        {
            // The reply wraps the topics in a trends property, which is unwrapped before
            // returning.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/trends/recommended.json")
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                var definition = new { trends = new List<Trend>() };
                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).trends;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取当前用户收到的最新n条私信
        /// </summary>
        /// <param name="sinceId">仅返回ID比since_id大（时间晚）的私信，可选</param>
        public List<DirectMessage> DirectMessages(int count = 20, string sinceId = "")
        {
            // count defaults to 20 here, not 30, and has no cap.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/direct_messages.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("since_id", sinceId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<DirectMessage>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取当前用户发送的最新n条消息
        /// </summary>
        /// <param name="sinceId">返回ID比since_id大（时间晚）的消息，可选</param>
        public List<DirectMessage> DirectMessageSent(int count = 20, string sinceId = "")
        {
            // Same shape as DirectMessages, against the sent endpoint.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/direct_messages/sent.json")
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("since_id", sinceId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<DirectMessage>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 给指定用户发送一条新消息。
        /// </summary>
        public DirectMessage DirectMessageNew(string userName, string text)
        {
            // userName is sent under the parameter name user.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/direct_messages/new.json")
                .AddParameter(new Parameter("user", userName))
                .AddParameter(new Parameter("text", text))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<DirectMessage>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 删除一条消息。
        /// </summary>
        public DirectMessage DirectMessageDestory(string id)
        {
            // POST with the message id only in the path and no parameters.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl(string.Format("http://api.t.163.com/direct_messages/destroy/{0}.json", id))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<DirectMessage>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据用户昵称、姓名、手机号和身份证号激活账户
        /// </summary>
        /// <param name="nikeName">用户昵称，3-30字符，支持中文、字母、数字、“-”“_”组合</param>
        /// <param name="realName">中文姓名，2-4个汉字</param>
        /// <param name="mobile">手机号码，中国大陆地区手机号码</param>
        /// <param name="idNum">身份证号</param>
        public string Activate(string nikeName, string realName, string mobile, string idNum)
        {
            // Sends the four profile fields as given, with no local validation of the formats
            // documented above.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/account/activate.json")
                .AddParameter(new Parameter("nick_name", nikeName))
                .AddParameter(new Parameter("real_name", realName))
                .AddParameter(new Parameter("mobile", mobile))
                .AddParameter(new Parameter("id_num", idNum))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && !string.IsNullOrWhiteSpace(response.ResponseText))
            {
                // Template that lets one parse read either a success reply (id) or an error reply
                // (error, error_code, request).
                var definition = new { id = "id", error = "", error_code = "", request = "" };
                var result = JsonConvert.DeserializeAnonymousType(response.ResponseText, definition);
                // When IsSuccess holds but the status is not exactly 200 OK, for example 201, the
                // error field is returned instead of id. The same string can therefore carry an id
                // or an error message.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return result.id;
                }
                else
                {
                    return result.error;
                }
            }
            // Returned for a failed response or an empty or whitespace-only body.
            return null;
        }

        /// <summary>
        /// 更改用户资料
        /// </summary>
        /// <param name="nikeName">用户昵称，3-30字符，支持中文、字母、数字、“-”“_”组合</param>
        /// <param name="realName">中文姓名，2-4个汉字</param>
        /// <param name="description">个人描述文字，0-160字符</param>
        /// <param name="province">所在省，填写值为省份ID，详见Help列出的省市ID表，此处填写省份ID</param>
        /// <param name="city">所在市，填写值为城市ID，详见Help列出的省市ID表，此处填写城市ID，前2位为城市所属省份ID</param>
        public Users UpdateProfile(string nikeName = "", string realName = "", string description = "", string province = "", string city = "")
        {
            // All five fields are sent even when left at the empty default.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/account/update_profile.json")
                .AddParameter(new Parameter("nick_name", nikeName))
                .AddParameter(new Parameter("real_name", realName))
                .AddParameter(new Parameter("description", description))
                .AddParameter(new Parameter("province", province))
                .AddParameter(new Parameter("city", city))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && !string.IsNullOrWhiteSpace(response.ResponseText))
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// image is a local file path. It is uploaded first through UploadPic, and the resulting
        /// URL is then sent as the image parameter. An upload failure throws before the profile
        /// request is made.
        /// </summary>
        public Users UpdateProfileImage(string image)
        {
            string url = UploadPic(image);//图片上传处理过程
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/account/update_profile_image.json")
                .AddParameter(new Parameter("image", url))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && !string.IsNullOrWhiteSpace(response.ResponseText))
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// 获取提醒消息总数
        /// </summary>
        public string Latest()
        {
            // Returns the raw JSON text without parsing it.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/reminds/message/latest.json")
                .CommitRequest();

            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess && !string.IsNullOrWhiteSpace(response.ResponseText))
            {
                return response.ResponseText;
            }
            return null;
        }

        /// <summary>
        /// Returns string.Empty on failure, where most other methods here return null.
        /// </summary>
        public string RateLimitStatus()
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/account/rate_limit_status.json")
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return response.ResponseText;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The id goes into the path. count and sinceId are sent without checks.
        /// </summary>
        public List<Statues> Favorites(string id, int count = 30, string sinceId = "")
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl(string.Format("http://api.t.163.com/favorites/{0}.json", id))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("since_id", sinceId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// POST with the status id only in the path; the reply is parsed as the favorited status.
        /// </summary>
        public Statues FavoritesCreate(string id)
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl(string.Format("http://api.t.163.com/favorites/create/{0}.json", id))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// Same shape as FavoritesCreate, against the destroy endpoint.
        /// </summary>
        public Statues FavoritesDestroy(string id)
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl(string.Format("http://api.t.163.com/favorites/destroy/{0}.json", id))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Statues>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// 屏蔽用户
        /// </summary>
        public Users BlocksCreate(string userId = "", string screenName = "")
        {
            // Both identifiers are added even when empty, and the reply is parsed as the blocked
            // user.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/blocks/create.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same request shape as BlocksCreate, against the destroy endpoint.
        /// </summary>
        public Users BlocksDestroy(string userId = "", string screenName = "")
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/blocks/destroy.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sent as a POST to the exists endpoint, with the reply parsed as a Users object.
        /// </summary>
        public Users BlocksExits(string userId = "", string screenName = "")
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Post)
                .SetUrl("http://api.t.163.com/blocks/exists.json")
                .AddParameter(new Parameter("user_id", userId))
                .AddParameter(new Parameter("screen_name", screenName)).CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<Users>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取屏蔽用户列表
        /// </summary>
        public List<Users> Blocking()
        {
            // Unlike Friends, the reply here is parsed as a bare JSON array of users.
            OAuthRequest request
                =requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/blocks/blocking.json")
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Users>>(response.ResponseText);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 位置服务 范围搜索某坐标附近的POI地点
        /// </summary>
        public List<Venue> GetVenues(int count = 10, string q = "", double lat = 0, double longGeo = 0)
        {
            // Coordinates use InvariantCulture as in Update. The default 0/0 pair is still sent,
            // and the reply's venues property is unwrapped.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/location/venues.json")
                .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("q", q))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                var definition = new { venues = new List<Venue>() };
                return JsonConvert.DeserializeAnonymousType(response.ResponseText, definition).venues;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 位置服务 获取某个位置地点的微博消息集合
        /// </summary>
        public List<Statues> LocationTimeLine(int count = 30, double lat = 0, double longGeo = 0, string vid = "",
            string sinceId = "", string maxId = "")
        {
            // Either coordinates or vid can select the location. All six values are added even at
            // their defaults.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/statuses/location_timeline.json")
                .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                .AddParameter(new Parameter("vid", vid))
                .AddParameter(new Parameter("count", count.ToString()))
                .AddParameter(new Parameter("since_id", sinceId))
                .AddParameter(new Parameter("max_id", maxId))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        public string Search(string q, int page = 1, int perPage = 20)
        {
            // Returns the raw JSON text, unlike the typed search methods below.
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/search.json")
                .AddParameter(new Parameter("q", q))
                .AddParameter(new Parameter("page", page.ToString()))
                .AddParameter(new Parameter("per_page", perPage.ToString()))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return response.ResponseText;
            }
            return null;
        }

        /// <summary>
        /// trimUse maps to trim_user like the trimUser flags elsewhere.
        /// </summary>
        public List<Statues> SearchStatus(string q, int page = 1, int perPage = 20, bool trimUse = true)
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/statuses/search.json")
                .AddParameter(new Parameter("q", q))
                .AddParameter(new Parameter("page", page.ToString()))
                .AddParameter(new Parameter("per_page", perPage.ToString()))
                .AddParameter(new Parameter("trim_user", trimUse ? "true" : "false"))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Statues>>(response.ResponseText);
            }
            return null;
        }

        /// <summary>
        /// Same paging parameters as SearchStatus, with the reply parsed as a bare array of users.
        /// </summary>
        public List<Users> SearchUser(string q, int page = 1, int perPage = 20)
        {
            OAuthRequest request
                = requestBase
                .SetHttpMethod(HttpMethodType.Get)
                .SetUrl("http://api.t.163.com/users/search.json")
                .AddParameter(new Parameter("q", q))
                .AddParameter(new Parameter("page", page.ToString()))
                .AddParameter(new Parameter("per_page", perPage.ToString()))
                .CommitRequest();
            OAuthResponse response = request.GetResponse();
            if (response.IsSuccess)
            {
                return JsonConvert.DeserializeObject<List<Users>>(response.ResponseText);
            }
            return null;
        }
    }
}
