/*
 * Wraps an OAuth 1.0 web API for a Windows Phone client. It runs the token exchange first:
 * GetRequestToken stores a request token and returns an authorization URL, then GetAccessToken
 * trades that token and the user's verifier for an access token. After that, most calls chain URL
 * and parameters onto the shared requestBase, which is signed with Consumer and AccessToken, and
 * hand the committed request to GetResponse with the caller's action and fail callbacks. Image
 * posts take two requests: UploadPic sends the picture as multipart data, and the image URL it
 * returns feeds a second API call. Exceptions caught in this class pass through HandleErrors,
 * which reports them on the UI thread.
 */
using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Windows;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json;
using GALDENOR.Open.Api.Model;
using Newtonsoft.Json.Linq;

namespace GALDENOR.Open.Api.WP7
{
    /// <summary>
    /// Holds one user session. Nothing is reset between calls, so the tokens and requestBase that
    /// one method leaves behind are what the next method signs with.
    /// </summary>
    public class OAuthService
    {
        /// <summary>
        /// Backing store for requestBase. It stays null until the getter, the two-argument
        /// constructor or GetAccessToken fills it.
        /// </summary>
        OAuthRequest requestBaseValue;

        /// <summary>
        /// Made on first use once Consumer and AccessToken are both set, so that a service made with
        /// the parameterless constructor and given them afterwards can call the API.
        /// </summary>
        OAuthRequest requestBase
        {
            get
            {
                // The base is built only once. Later changes to Consumer or AccessToken leave an
                // existing base as it is, which is why GetAccessToken assigns a fresh one after it
                // gets a new token. While either credential is null, the getter returns null and
                // the API methods have nothing to chain on.
                if (Consumer != null && AccessToken != null && requestBaseValue == null)
                {
                    // The base starts as a GET request carrying the realm. Write methods switch it
                    // with SetHttpMethod(HttpMethodType.Post).
                    requestBaseValue = OAuthRequest.Create(this.Consumer, this.AccessToken).SetRealm(realm).SetHttpMethod(HttpMethodType.Get);
                }
                return requestBaseValue;
            }
            set { requestBaseValue = value; }
        }
        
        /// <summary>
        /// Set from the oauth_token and oauth_token_secret pair of the request-token response.
        /// GetAuthorizationURL puts its Token in the URL and GetAccessToken signs with it, so both
        /// need GetRequestToken to have completed first.
        /// </summary>
        internal RequestToken RequestToken { get; set; }
        
        /// <summary>
        /// Holds the verifier that was last passed to GetAccessToken.
        /// </summary>
        internal string Verifier { get; set; }

        /// <summary>
        /// Application credentials. GetRequestToken overwrites this with the consumer it is given,
        /// and the access-token, upload and verify calls read it from here.
        /// </summary>
        public Consumer Consumer { get; set; }

        /// <summary>
        /// Set by GetAccessToken or by the two-argument constructor. Assigning it directly does not
        /// rebuild a requestBase that already exists.
        /// </summary>
        public AccessToken AccessToken { get; set; }

        /// <summary>
        /// Filled by VerifyCredentials from the deserialized JSON of the signed-in user, just
        /// before that method's action runs.
        /// </summary>
        public Users LogonUser { get; set; }

        /// <summary>
        /// Sent as the OAuth realm in every Authorization header this class builds and in
        /// requestBase.
        /// </summary>
        internal string realm = "t163sdk4wp7";

        /// <summary>
        /// Leaves Consumer and AccessToken unset. The requestBase getter builds the shared base
        /// later, on its first use after both have been assigned.
        /// </summary>
        public OAuthService()
        {
            if (Consumer != null && AccessToken != null && requestBase == null)
            {
                requestBase = OAuthRequest.Create(this.Consumer, this.AccessToken).SetRealm(realm).SetHttpMethod(HttpMethodType.Get);
            }
        }

        /// <summary>
        /// Starts a session that can call the API at once, without the token exchange. The base
        /// request is built eagerly from the tokens passed in.
        /// </summary>
        public OAuthService(Consumer consumer, AccessToken accessToken)
        {
            this.Consumer = consumer;
            this.AccessToken = accessToken;
            // Reads the two properties assigned just above, so they must be set before this line.
            requestBase = OAuthRequest.Create(this.Consumer, this.AccessToken)
                                      .SetRealm(realm)
                                      .SetHttpMethod(HttpMethodType.Get);
        }

        /// <summary>
        /// Central error path for exceptions caught in this class. A WebException with status
        /// RequestCanceled is dropped silently. Any other exception goes to fail on the UI
        /// dispatcher, or to a message box when no fail callback was given.
        /// </summary>
        private void HandleErrors(Exception ex, Action<Exception> fail)
        {
            var webexception = ex as WebException;
            if (webexception != null)
            {
                // A cancelled request ends here with neither action nor fail called, so code that
                // aborts a request must not wait for a callback.
                if (webexception.Status == WebExceptionStatus.RequestCanceled) { return; }
            }
            if (fail != null)
            {
                // BeginInvoke queues fail on the UI thread, so fail may touch controls even if the
                // exception was caught on a background callback thread. It also means fail runs
                // after HandleErrors has returned.
                Deployment.Current.Dispatcher.BeginInvoke(() => { fail(ex); });
            }
            else
            {
                // Fallback for callers that passed no fail callback, such as the short
                // GetRequestToken overload.
                MethodFail(ex);
            }
        }

        private void MethodFail(Exception ex)
        {
            // Shows only ex.Message. The exception type, stack trace and inner exceptions are not
            // displayed.
            Deployment.Current.Dispatcher.BeginInvoke(() => { MessageBox.Show(ex.Message);});
        }

        /// <summary>
        /// Shortcut that uses GET and passes no fail callback, so any error ends up in a message
        /// box through HandleErrors.
        /// </summary>
        public void GetRequestToken(Consumer consumer, Action<string> action)
        {
            GetRequestToken(consumer, HttpMethodType.Get, action, null);
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="consumer">Consumer</param>
        /// <param name="type">请求方式</param>
        /// <param name="action">回调获取认证地址</param>
        /// <param name="fail">错误回调</param>
        public void GetRequestToken(Consumer consumer, HttpMethodType type, Action<string> action, Action<Exception> fail)
        {
            // Stored on the instance because GetAccessToken, UploadPic and VerifyCredentials later
            // sign with this.Consumer and do not take a consumer argument.
            this.Consumer = consumer;

            
            //请求地址
            string url = Urls.RequestToken;

            // Signs with the consumer alone. The token argument is null because no token exists
            // yet at this step, and no extra parameters are signed.
            var AuthHeader = OAuthUtility.GenerateAuthorizationHeader(realm, url, null, type, consumer, null);

            // The HTTP method set below must match type, the value used for signing above, because
            // an OAuth 1.0 signature covers the request method.
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            myHttpWebRequest.Method = type == HttpMethodType.Post ? "POST" : "GET";
            myHttpWebRequest.Headers["Authorization"] = AuthHeader;
            // The outer try catches errors raised while starting the request. The inner try
            // catches errors raised once the response arrives, including those thrown by action.
            try
            {
                // The request object is passed as the async state and read back from p.AsyncState
                // inside the callback.
                myHttpWebRequest.BeginGetResponse(p =>
                {
                    try
                    {
                        var myHttpWebRequest1 = p.AsyncState as HttpWebRequest;
                        // EndGetResponse throws a WebException for network failures and for HTTP
                        // error status codes, and the catch below sends it to HandleErrors.
                        var myHttpWebResponse = myHttpWebRequest1.EndGetResponse(p) as HttpWebResponse;
                        Stream responseStream = myHttpWebResponse.GetResponseStream();
                        StreamReader myStreamReader = new StreamReader(responseStream);
                        string RetString = myStreamReader.ReadToEnd();
                        // The whole body is read and split by ParseParameters into key/value
                        // pairs, which the token lookup below searches by key.
                        var kvs = RetString.ParseParameters();
                        // The streams and the response are closed before the token is built, so
                        // nothing after this point depends on them.
                        responseStream.Close();
                        myStreamReader.Close();
                        myHttpWebResponse.Close();
                        // Single throws if either key is missing or appears more than once. That
                        // exception goes to HandleErrors, and RequestToken keeps its previous
                        // value.
                        RequestToken = new RequestToken(kvs.Single(e => e.Key == "oauth_token").Value, kvs.Single(e => e.Key == "oauth_token_secret").Value);
                        // action receives the mobile authorization URL and is called directly on
                        // the response thread, not through the Dispatcher. RequestToken is already
                        // set at this point, so GetAccessToken can run as soon as the user
                        // supplies a verifier.
                        action(GetAuthorizationURL());
                    }
                    catch (Exception ex)
                    {
                        HandleErrors(ex, fail);
                    }
                }, myHttpWebRequest);
            }
            catch (Exception ex)
            {
                // Only errors raised while starting BeginGetResponse reach this catch.
                HandleErrors(ex, fail);
            }
        }

        /// <summary>
        /// 网页登陆授权链接
        /// </summary>
        /// <param name="callback">回调链接</param>
        /// <returns></returns>
        public string GetAuthorizationURL(string callback)
        {
            // Needs the RequestToken set by GetRequestToken, or this.RequestToken.Token throws
            // NullReferenceException. The callback is URL-encoded because it is a URL placed
            // inside a query string. The token is inserted as it is.
            return string.Format("{0}?oauth_token={1}&oauth_callback={2}", Urls.Authenticate, this.RequestToken.Token, callback.UrlEncode());
        }
        /// <summary>
        /// 非回调链接
        /// </summary>
        /// <returns></returns>
        public string GetAuthorizationURL()
        {
            // Variant without a callback URL that points at Urls.Authorize and adds
            // client_type=mobile as a fixed query parameter. Like the overload above, it needs
            // RequestToken to be set.
            return string.Format("{0}?oauth_token={1}&client_type=mobile", Urls.Authorize, this.RequestToken.Token);
        }

        /// <summary>
        /// Defaults to GET. Unlike the short GetRequestToken overload, it forwards the caller's
        /// fail callback.
        /// </summary>
        public void GetAccessToken(string verifier, Action<AccessToken> action, Action<Exception> fail)
        {
            GetAccessToken(verifier, HttpMethodType.Get, action, fail);
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <param name="verifier">服务器返回的验证码</param>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        public void GetAccessToken(string verifier, HttpMethodType type, Action<AccessToken> action, Action<Exception> fail)
        {
            // Kept on the instance. The verifier is also passed straight to the header builder
            // below.
            this.Verifier = verifier;
            string url = Urls.AccessToken;
            // Signs with this.Consumer, the RequestToken from GetRequestToken and the verifier, so
            // this call needs a completed GetRequestToken. An empty parameter string is passed
            // here, where GetRequestToken passed null.
            var AuthHeader = OAuthUtility.GenerateAuthorizationHeader(realm, url, string.Empty, type, this.Consumer, this.RequestToken, verifier);


            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // Must agree with type, for the same signing reason as in GetRequestToken.
            myHttpWebRequest.Method = type == HttpMethodType.Post ? "POST" : "GET";
            myHttpWebRequest.Headers["Authorization"] = AuthHeader;
            try
            {
                // This callback has the same shape as in GetRequestToken: the request comes back
                // from AsyncState, and any exception, including one from action, goes to
                // HandleErrors.
                myHttpWebRequest.BeginGetResponse(p =>
                {
                    try
                    {
                        var myHttpWebRequest1 = p.AsyncState as HttpWebRequest;
                        var myHttpWebResponse = myHttpWebRequest1.EndGetResponse(p) as HttpWebResponse;
                        Stream responseStream = myHttpWebResponse.GetResponseStream();
                        StreamReader myStreamReader = new StreamReader(responseStream);
                        string RetString = myStreamReader.ReadToEnd();
                        var kvs = RetString.ParseParameters();
                        responseStream.Close();
                        myStreamReader.Close();
                        myHttpWebResponse.Close();

                        // Replaces the session's AccessToken with the new pair. As with the
                        // request token, each key must appear exactly once, or Single throws into
                        // HandleErrors and the old AccessToken stays.
                        AccessToken = new AccessToken(kvs.Single(e => e.Key == "oauth_token").Value, kvs.Single(e => e.Key == "oauth_token_secret").Value);

                        // A new base is assigned here instead of relying on the getter. The getter
                        // builds only when no base exists, so it would otherwise keep a base
                        // signed with an older token.
                        requestBase = OAuthRequest
                                        .Create(this.Consumer, this.AccessToken)
                                        .SetRealm(realm)
                                        .SetHttpMethod(HttpMethodType.Get);
                        // Called directly on the response thread after AccessToken and requestBase
                        // are in place, so the API methods can be used from inside this callback.
                        action(AccessToken);

                    }
                    catch (Exception ex)
                    {
                        HandleErrors(ex, fail);
                    }

                }, myHttpWebRequest);
            }
            catch (Exception ex)
            {

                HandleErrors(ex, fail);
            }
        }
        #region...Methods...
        /// <summary>
        /// Accessing the service as a user
        /// </summary>
        public void VerifyCredentials(Action<Users> action, Action<Exception> fail)
        {
            {
                // Builds its own request instead of using requestBase. It signs with the current
                // Consumer and AccessToken even if requestBase was built from older ones, and it
                // leaves the shared base untouched.
                OAuthRequest request = OAuthRequest.Create(Consumer, AccessToken)
                                                    .SetHttpMethod(HttpMethodType.Get)
                                                    .SetUrl(Urls.VerifyCredential)
                                                    .CommitRequest();

                // fail is handed to GetResponse and is also used by the HandleErrors call below
                // when the response is unusable.
                request.GetResponse(response =>
                {
                    // A response counts only when IsSuccess is true and the text is not blank.
                    // Otherwise the caller gets a generic exception with a fixed message, not the
                    // server's own text.
                    if (response.IsSuccess && !string.IsNullOrWhiteSpace(response.ResponseText))
                    {
                        // LogonUser is replaced before action runs, so the callback can also read
                        // the user from the service.
                        LogonUser = JsonConvert.DeserializeObject<Users>(response.ResponseText);
                        
                        action(LogonUser);
                    }
                    else
                    {
                        HandleErrors(new Exception("核实登录用户身份出错。"), fail);
                    }
                }, fail);
            }
        }

        /// <summary>
        /// 获取最新的公共微博消息
        /// </summary>
        /// <param name="action">回调响应内容</param>
        /// <param name="fail">错误回调</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        public void GetPublicTimeLine(Action<OAuthResponse> action, Action<Exception> fail, bool trimUser = false)
        {
            // Sets the URL and parameters on the shared base, and CommitRequest yields the request
            // whose response is awaited. The explicit mapping sends lowercase "true" or "false",
            // where bool.ToString would give "True" or "False".
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.PublicTimeLine)
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .CommitRequest();

            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取自己和自己关注的人的timeline
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void GetHomeTimeLine(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // Checked before any request is built, so a count that is too large throws
            // ArgumentException straight to the caller instead of reaching fail. For example, 201
            // throws and 200 passes. Zero and negative values are not checked.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            // since_id and max_id are added even when they keep their empty defaults.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.HomeTimeLine)//获取家族时间线
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取某个微博的转发timeline，这是一个自动向下循环包含了当前被转发微博的所有转发的链条。 
        /// </summary>
        /// <param name="id">微博ID</param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        public void GetRetweets(Action<OAuthResponse> action, Action<Exception> fail, string id, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // There is no count ceiling check here, unlike GetHomeTimeLine, and the method is set
            // to GET explicitly. The id is placed into the Urls.Retweets template with
            // string.Format.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(string.Format(Urls.Retweets, id))
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取@当前用户的最新微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void GetMentions(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // Same 200 ceiling as the home timeline. A larger count fails at once with
            // ArgumentException, not through fail.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            // Same parameters as GetHomeTimeLine, read from Urls.Mentions.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.Mentions)//获取@当前用户的最新微博时间线
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取用户发布时间线上的微博消息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要获取信息的用户id</param>
        /// <param name="name">指定需要获取信息的用户昵称</param>
        /// <param name="screenName">指定需要获取信息的用户昵称</param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void GetUserTimeLine(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string name = "", string screenName = "", bool trimUser = true, int count = 30, string sinceId = "", string maxId = "")
        {
            // No count check here. userId, name and screenName are all sent, including empty ones,
            // and nothing here decides which of them the server uses.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.UserTimeLine)//用户发布的微博信息列表
                                    .AddParameter(new Parameter("name", name))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 返回当前用户最近被转发的微博消息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        public void GetRetweetsOfMe(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, string sinceId = "")
        {
            // The same 200 ceiling applies, thrown synchronously.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }

            // Sends only count and since_id. This call has no trim_user or max_id.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.RetweetsOfMe)//获取转发过个人微博的用户及转发内容列表
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取当前用户发出的评论
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void GetCommentsByMe(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // The 200 ceiling is thrown synchronously before the request, as in the timeline
            // calls.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            // Comments written by the current user. The parameters match the timeline calls.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.CommentsByMe)//发出的评论
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取当前用户收到的评论
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void GetCommentsToMe(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // Same synchronous 200 check as GetCommentsByMe.
            if (count > 200)
            {
                throw new ArgumentException("最大数量为200条", "count");
            }
            // Same parameters as GetCommentsByMe, sent to Urls.CommentsToMe.
            OAuthRequest request = requestBase
                                    .SetUrl(Urls.CommentsToMe)//收到的评论
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 发布一条新微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="statues">微博内容</param>
        /// <param name="lat">纬度</param>
        /// <param name="longGeo">经度</param>
        /// <param name="vid">地点ID</param>
        public void Update(Action<OAuthResponse> action, Action<Exception> fail, Statues statues, double lat = 0.0, double longGeo = 0.0, string vid = "")
        {
            // Switches to POST for this write. statues must not be null, because its Text is read
            // while the request is built. lat and longGeo use the invariant culture, so the
            // decimal mark is always a period. For example, 30.25 becomes "30.25" even under a
            // culture that writes "30,25", and the defaults are sent as "0".
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.UpdateStatues)//发布一条微博信息
                                    .AddParameter(new Parameter("status", statues.Text))
                                    .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("vid", vid))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 回复一条微博消息。
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">要回复的微博ID</param>
        /// <param name="statues">评论内容</param>
        /// <param name="isRetweet">是否评论给当前微博的作者，0：不评论；1：评论,默认为0</param>
        /// <param name="isCommentToRoot">是否评论给当前微博的最原始微博的作者，0：不评论；1：评论,默认为0</param>
        public void Reply(Action<OAuthResponse> action, Action<Exception> fail, string id, Statues statues, string isRetweet = "0", string isCommentToRoot = "0")
        {
            // POST to Urls.Reply with the target id as a parameter. isRetweet and isCommentToRoot
            // are sent exactly as given and are not checked against "0" or "1". statues must not
            // be null.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.Reply)//回复一条微博消息
                                    .AddParameter(new Parameter("id", id))
                                    .AddParameter(new Parameter("status", statues.Text))
                                    .AddParameter(new Parameter("is_retweet", isRetweet))
                                    .AddParameter(new Parameter("is_comment_to_root", isCommentToRoot))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 转发一条微博 
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">被转发的微博ID值</param>
        /// <param name="isComment">是否发表评论，0：不发表评论；1、发表评论。默认为0</param>
        /// <param name="isCommentToRoot">是否评论给源微博的作者，0：不评论；1：评论,默认为0</param>
        /// <param name="statues">转发内容,可以不用转发内容这个参数</param>
        public void Retweet(Action<OAuthResponse> action, Action<Exception> fail, string id, string isComment = "0", string isCommentToRoot = "0", Statues statues = null)
        {
            // A null statues is allowed here, and a fixed default text is sent as status instead.
            // The id appears twice: once formatted into the Urls.Retweet path and once as the id
            // parameter.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(string.Format(Urls.Retweet, id))//转发一条微博
                                    .AddParameter(new Parameter("id", id))
                                    .AddParameter(new Parameter("status", statues == null ? "转发微博" : statues.Text))
                                    .AddParameter(new Parameter("is_comment", isComment))
                                    .AddParameter(new Parameter("is_comment_to_root", isCommentToRoot))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取单条微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID</param>
        public void Show(Action<OAuthResponse> action, Action<Exception> fail, string id)
        {
            // The id is both formatted into the Urls.Show template and sent as the id parameter.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(string.Format(Urls.Show, id))//获取单条微博信息
                                    .AddParameter(new Parameter("id", id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取评论列表comment_list 
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID或者评论ID</param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void Comments(Action<OAuthResponse> action, Action<Exception> fail, string id, int count = 30, bool trimUser = true, string sinceId = "", string maxId = "")
        {
            // No 200 ceiling check here, although the parameter comment gives that maximum. The id
            // goes into the Urls.Comments template.
            OAuthRequest request = requestBase
                            .SetHttpMethod(HttpMethodType.Get)
                            .SetUrl(string.Format(Urls.Comments, id))//获取某微博的评论列表
                            .AddParameter(new Parameter("since_id", sinceId))
                            .AddParameter(new Parameter("max_id", maxId))
                            .AddParameter(new Parameter("count", count.ToString()))
                            .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                            .CommitRequest();
            request.GetResponse(action, fail);
        }


        /// <summary>
        /// 删除一条微博消息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID</param>
        public void Destroy(Action<OAuthResponse> action, Action<Exception> fail, string id)
        {
            // POST with no parameters. The id reaches the server only through the formatted
            // Urls.Destroy path.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(string.Format(Urls.Destroy, id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取某条微博的转发用户
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID</param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        public void GetRetweetedBy(Action<OAuthResponse> action, Action<Exception> fail, string id, int count = 30)
        {
            // Only count is sent as a parameter, and the id is placed into the Urls.RetweetedBy
            // path.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(string.Format(Urls.RetweetedBy, id))//获取某条微博的转发用户
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 图片URL短地址
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="fileName"></param>
        /// <param name="image"></param>
        private void UploadPic(Action<OAuthResponse> action, Action<Exception> fail, string fileName, byte[] image)
        {
            //边界符
            var boundary = Guid.NewGuid().ToString();
            // Sends the image as multipart/form-data to Urls.Upload and passes the server's
            // OAuthResponse to action. Upload and UpdateProfileImage read the image URL from that
            // response. The boundary text comes from a new GUID, so it is unlikely to appear
            // inside the image bytes.
            string url = Urls.Upload;

            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // Makes the response arrive fully buffered before the response callback runs.
            httpWebRequest.AllowReadStreamBuffering = true;
            httpWebRequest.Method = "POST";
            // Signed as POST with the access token. Only an empty parameter string is passed for
            // signing, so the multipart body is left out of the signature.
            var AuthHeader = OAuthUtility.GenerateAuthorizationHeader(realm, url, string.Empty, HttpMethodType.Post, this.Consumer, this.AccessToken);
            httpWebRequest.Headers["Authorization"] = AuthHeader;

            //准备写入
            string beginBoundary = string.Format("--{0}", boundary);
            // The closing boundary adds a trailing "--" and ends the body.
            string endBoundary = string.Format("--{0}--", boundary);
            StringBuilder sb = new StringBuilder();
            // The header carries the boundary without the leading dashes. Each delimiter line in
            // the body is that same text prefixed with "--".
            httpWebRequest.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
            // First part: the consumer key as plain text, with no Content-Disposition header
            // naming it.
            sb.AppendLine(beginBoundary);
            sb.AppendLine("Content-Type: text/plain; charset=US-ASCII");
            sb.AppendLine("Content-Transfer-Encoding: 8bit");
            sb.AppendLine();
            sb.AppendLine(this.Consumer.ConsumerKey);
            sb.AppendLine(beginBoundary);
            // Second part: the file, sent under the form field name pic with the caller's
            // fileName.
            string data = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"", "pic", fileName);
            // Each byte stands as the char of the same value and back again, as iso-8859-1 would
            // give, since the phone has no encoding but the UTF ones.
            string imageString = new string(image.Select(b => (char)b).ToArray());
            sb.AppendLine(data);
            sb.AppendLine("Content-Type: application/octet-stream; charset=UTF-8");
            sb.AppendLine("Content-Transfer-Encoding: binary");
            sb.AppendLine();
            // AppendLine adds a line break after the image data, before the closing boundary.
            sb.AppendLine(imageString);
            sb.AppendLine(endBoundary);
            // Turns the whole body back into bytes by keeping each char's low 8 bits. Image bytes
            // come back unchanged, but header text is sent as written only while every char is
            // below 256, which applies to fileName and the consumer key.
            byte[] bytes = sb.ToString().Select(c => (byte)c).ToArray();
            try
            {
                // The request and the body bytes are packed into an object[] async state, with the
                // request at index 0 and the bytes at index 1. They are cast back in that order.
                httpWebRequest.BeginGetRequestStream((p) =>
                {
                    try
                    {
                        HttpWebRequest request = (HttpWebRequest)((object[])p.AsyncState)[0];
                        byte[] postByte = ((byte[])((object[])p.AsyncState)[1]);
                        // The body must be written in full and the stream closed before
                        // BeginGetResponse is started.
                        Stream stream = request.EndGetRequestStream(p);
                        stream.Write(postByte, 0, postByte.Length);
                        stream.Close();
                        request.BeginGetResponse(o =>
                        {
                            try
                            {
                                HttpWebRequest myHttpWebRequest1 = o.AsyncState as HttpWebRequest;
                                HttpWebResponse response = myHttpWebRequest1.EndGetResponse(o) as HttpWebResponse;
                                // OAuthResponse is built before the response is closed, so it must
                                // take everything it needs from the still-open response.
                                OAuthResponse oresponse = new OAuthResponse(response);
                                response.Close();
                                // action runs on the response thread. Exceptions from it,
                                // including those from the follow-up work in Upload and
                                // UpdateProfileImage, are caught below and go to HandleErrors.
                                action(oresponse);
                            }
                            catch (Exception ex)
                            {

                                HandleErrors(ex, fail);
                            }

                        }, request);
                    }
                    catch (Exception ex)
                    {
                        // Catches errors from writing the body or from starting the response
                        // request.
                        HandleErrors(ex, fail);
                    }
                }, new object[] { httpWebRequest, bytes });
            }
            catch (Exception ex)
            {
                // Catches errors from starting BeginGetRequestStream itself.
                HandleErrors(ex, fail);
            }
        }


        /// <summary>
        /// 发布一条图片微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="fileName"></param>
        /// <param name="image">图片数组</param>
        /// <param name="text">图片内容</param>
        /// <param name="lat"></param>
        /// <param name="longGeo"></param>
        /// <param name="vid"></param>
        public void Upload(Action<OAuthResponse> action, Action<Exception> fail, string fileName, byte[] image, string text = "", double lat = 0.0, double longGeo = 0.0, string vid = "")
        {
            // Runs two requests in sequence: the image upload, then Update posting text with the
            // returned image URL appended. The caller's action and fail go to the second step, and
            // fail also covers the first.
            this.UploadPic(up =>
                {
                    // The upload counts only when it succeeded and returned non-blank text.
                    // Otherwise Update is never called.
                    if (up.IsSuccess && !string.IsNullOrWhiteSpace(up.ResponseText))
                    {
                        // Parses the upload response as a JSON object to read its upload_image_url
                        // field.
                        JObject jobj = JObject.Parse(up.ResponseText);
                        // The text and the URL are joined with no separator, so text "Look" and
                        // URL U give the status "LookU". Update runs inside UploadPic's callback,
                        // so any exception it throws while the request is built is caught there
                        // and sent to HandleErrors.
                        this.Update(action, fail, new Statues() { Text = text + jobj["upload_image_url"].Value<string>() }, lat, longGeo, vid);
                    }
                    else
                    {
                        // The upload's own failure details are replaced by a fixed message.
                        HandleErrors(new Exception("上传图片出错。"), fail);
                    }
                }, fail, fileName, image);
        }
        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">需要查询的用户ID。</param>
        /// <param name="screen_name">需要查询的用户昵称。</param>
        /// <param name="name">需要查询的用户昵称。</param>
        /// <param name="user_id">需要查询的用户ID</param>
        public void UserShow(Action<OAuthResponse> action, Action<Exception> fail, string screen_name, string id = "", string name = "", string user_id = "")
        {
            // screen_name is the only required argument. id, name and user_id are sent as well,
            // empty when not given.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.UserShow)
                                    .AddParameter(new Parameter("id", id))
                                    .AddParameter(new Parameter("screen_name", screen_name))
                                    .AddParameter(new Parameter("name", name))
                                    .AddParameter(new Parameter("user_id", user_id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取指定用户的关注列表(SDK:获取两人邻居关系)
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要获取信息的用户id,当userId和screenName都为空时，则返回当前用户的关注列表</param>
        /// <param name="screenName">指定需要获取信息的用户昵称</param>
        /// <param name="cursor">指定返回结果页码,从1开始,默认为1</param>
        public void Friends(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "", int cursor = 1)
        {
            // cursor is a page number starting at 1 and is sent as its decimal text. When userId
            // and screenName are both empty, they are still sent as empty parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Friends)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .AddParameter(new Parameter("cursor", cursor.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取指定用户的粉丝列表
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要获取信息的用户id</param>
        /// <param name="screenName">指定需要获取信息的用户昵称</param>
        /// <param name="cursor">指定返回结果页码,从1开始,默认为1</param>
        public void Followers(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "", int cursor = 1)
        {
            // Same parameters and paging as Friends, sent to Urls.Followers.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Followers)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .AddParameter(new Parameter("cursor", cursor.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取推荐关注的列表(优品推荐,随机10个用户)
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user，推荐类型的用户数据暂时有缺失</param>
        public void Suggestions(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, bool trimUser = false)
        {
            // count and the lowercase trim_user flag are the only parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Suggestions)
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取两人的邻居关系邻域
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="cursor">指定返回结果页码,从1开始,默认为1</param>
        /// <param name="trimUser">true：返回的user将只有user_id；false：返回完整user</param>
        public void SuggestionsIFollowers(Action<OAuthResponse> action, Action<Exception> fail, string cursor, bool trimUser = false)
        {
            // cursor is a string here, unlike Friends and Followers, and is sent unchanged.
            OAuthRequest request = requestBase
                                .SetHttpMethod(HttpMethodType.Get)
                                .SetUrl(Urls.SuggestionsIFollowers)
                                .AddParameter(new Parameter("cursor", cursor))
                                .AddParameter(new Parameter("trim_user", trimUser ? "true" : "false"))
                                .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 关注一个用户, user_id和screen_name至少要有一个不为空
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要关注的用户id</param>
        /// <param name="screenName">指定需要关注的用户昵称</param>
        public void FriendshipsCreate(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "")
        {
            // The summary asks for at least one of userId and screenName, but nothing here checks
            // that, unlike FriendshipsShow. Both are sent as POST parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.FriendshipCreate)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }

        /// <summary>
        /// 获取两人的邻居关系详情
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="targetId">关系目标id</param>
        /// <param name="targetScreenName">关系目标昵称</param>
        /// <param name="sourceId">关系源id（进行关系操作的用户）</param>
        /// <param name="sourceScreenName">关系源昵称（进行关系操作的用户）</param>
        public void FriendshipsShow(Action<OAuthResponse> action, Action<Exception> fail, string targetId = "", string targetScreenName = "", string sourceId = "", string sourceScreenName = "")
        {

            // Whitespace-only counts as empty. The check throws ArgumentNullException to the
            // caller before any request is made. For example, targetId "" with targetScreenName "
            // " throws, while targetId "5" alone passes.
            if (string.IsNullOrWhiteSpace(targetId) && string.IsNullOrWhiteSpace(targetScreenName))
            {
                throw new ArgumentNullException("targetId/targetScreenName", "target_id 和 target_screen_name 不能同时为空。");
            }

            // The source fields are optional and are sent empty when not given.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.FriendshipShow)
                                    .AddParameter(new Parameter("source_id", sourceId))
                                    .AddParameter(new Parameter("source_screen_name", sourceScreenName))
                                    .AddParameter(new Parameter("target_id", targetId))
                                    .AddParameter(new Parameter("target_screen_name", targetScreenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 取消关注一个用户，user_id和screen_name至少要有一个不为空
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要取消关注的用户ID</param>
        /// <param name="screenName">指定需要取消关注的用户昵称</param>
        public void FriendshipsDestroy(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "")
        {
            // Mirrors FriendshipsCreate: POST with both identifiers, and no check that either is
            // filled.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.FriendshipDestroy)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取话题转发的热门排行
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="type">返回类型oneHour-返回top-1小时，halfDay-返回top-半天，oneDay-返回top-1天，sevenDays-返回top-1周</param>
        /// <param name="size">指定返回结果数量</param>
        public void TopRetweets(Action<OAuthResponse> action, Action<Exception> fail, string type = "oneHour", int size = 50)
        {
            // type is sent as given, and the accepted values are not checked here. size defaults
            // to 50.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.TopRetweets)
                                    .AddParameter(new Parameter("type", type))
                                    .AddParameter(new Parameter("size", size.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取推荐话题列表
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        public void TrendsRecommended(Action<OAuthResponse> action, Action<Exception> fail)
        {
            // GET with no parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.TrendsRecommended)
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取收件箱消息列表
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是20</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        public void DirectMessages(Action<OAuthResponse> action, Action<Exception> fail, int count = 20, string sinceId = "")
        {
            // Inbox listing. count defaults to 20 and is not range-checked.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.DirectMessages)
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取发件箱消息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是20</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        public void DirectMessageSent(Action<OAuthResponse> action, Action<Exception> fail, int count = 20, string sinceId = "")
        {
            // Outbox listing, with the same parameters as DirectMessages.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.DirectMessagesSent)
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 发送私信
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userName">私信目标用户昵称</param>
        /// <param name="text">私信内容</param>
        public void DirectMessageNew(Action<OAuthResponse> action, Action<Exception> fail, string userName, string text)
        {
            // The recipient is named by the user parameter, and the text is sent as given. Both go
            // as POST parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.DirectMessagesNew)
                                    .AddParameter(new Parameter("user", userName))
                                    .AddParameter(new Parameter("text", text))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 删除私信
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">私信ID</param>
        public void DirectMessageDestory(Action<OAuthResponse> action, Action<Exception> fail, string id)
        {
            // The message id reaches the server only through the formatted
            // Urls.DirectMessagesDestroy path.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(string.Format(Urls.DirectMessagesDestroy, id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 完善用户注册资料
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="nikeName">用户昵称</param>
        /// <param name="realName">真实姓名</param>
        /// <param name="mobile">用户手机号</param>
        /// <param name="idNum">身份证号</param>
        public void Activate(Action<OAuthResponse> action, Action<Exception> fail, string nikeName, string realName, string mobile, string idNum)
        {
            // All four fields are required by the signature and are sent as POST parameters
            // without checks.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.Activate)
                                    .AddParameter(new Parameter("nick_name", nikeName))
                                    .AddParameter(new Parameter("real_name", realName))
                                    .AddParameter(new Parameter("mobile", mobile))
                                    .AddParameter(new Parameter("id_num", idNum))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 更新用户资料信息。新的资料将覆盖原有资料,所有传入参数都为必选
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="nikeName">用户昵称</param>
        /// <param name="realName">真实姓名</param>
        /// <param name="description">个人描述，可以为空</param>
        /// <param name="province">省份</param>
        /// <param name="city">城市</param>
        public void UpdateProfile(Action<OAuthResponse> action, Action<Exception> fail, string nikeName = "", string realName = "", string description = "", string province = "", string city = "")
        {
            // Each of the five fields is sent, even when it keeps its empty default.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.UpdateProfile)
                                    .AddParameter(new Parameter("nick_name", nikeName))
                                    .AddParameter(new Parameter("real_name", realName))
                                    .AddParameter(new Parameter("description", description))
                                    .AddParameter(new Parameter("province", province))
                                    .AddParameter(new Parameter("city", city))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 修改用户头像(先修改头像图片，接着再修改一次资料更新过来子服务器信息)
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="fileName">图片文件名</param>
        /// <param name="imageData">图片数据</param>
        public void UpdateProfileImage(Action<OAuthResponse> action, Action<Exception> fail, string fileName, byte[] imageData)
        {
            // Runs two requests: the image upload, then a POST of the returned image URL as the
            // image parameter to Urls.UpdateProfileImage.
            this.UploadPic(up =>
                {
                    if (up.IsSuccess && !string.IsNullOrWhiteSpace(up.ResponseText))
                    {
                        // The anonymous object gives Json.NET the shape to read, a single string
                        // property named upload_image_url. The value written here is never sent.
                        var anonymousType = new
                        {
                            upload_image_url = "image_address"
                        };
                        var obj = JsonConvert.DeserializeAnonymousType(up.ResponseText, anonymousType);
                        // Runs inside UploadPic's response callback, after the upload has
                        // finished. Exceptions raised here reach HandleErrors through UploadPic's
                        // catch.
                        OAuthRequest request = requestBase
                                            .SetHttpMethod(HttpMethodType.Post)
                                            .SetUrl(Urls.UpdateProfileImage)
                                            .AddParameter(new Parameter("image", obj.upload_image_url))
                                            .CommitRequest();
                        request.GetResponse(action, fail);
                    }
                    else
                    {
                        // As in Upload, a failed or empty upload response becomes a fixed message.
                        HandleErrors(new Exception("上传图片出错。"), fail);
                    }
                }, fail, fileName, imageData);
        }

        /// <summary>
        /// 获取/reminds/message/latest接口返回的用户各类提示信息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        public void Latest(Action<OAuthResponse> action, Action<Exception> fail)
        {
            // GET with no parameters, returning the latest notice counts.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Latest)
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取当前用户API访问频率限制。
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        public void RateLimitStatus(Action<OAuthResponse> action, Action<Exception> fail)
        {
            // GET with no parameters.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.RateLimitStatus)
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取当前登录用户的微博收藏列表
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">用户ID</param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        public void Favorites(Action<OAuthResponse> action, Action<Exception> fail, string id, int count = 30, string sinceId = "")
        {
            // The id goes into the Urls.Favorites template, while count and since_id are
            // parameters. There is no 200 check here.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(string.Format(Urls.Favorites, id))
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 收藏某条微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID</param>
        public void FavoritesCreate(Action<OAuthResponse> action, Action<Exception> fail, string id)
        {
            // POST with the status id only in the formatted URL.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(string.Format(Urls.FavoritesCreate, id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 取消收藏指定的微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="id">微博ID</param>
        public void FavoritesDestroy(Action<OAuthResponse> action, Action<Exception> fail, string id)
        {
            // Mirrors FavoritesCreate against Urls.FavoritesDestroy.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(string.Format(Urls.FavoritesDestroy, id))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 屏蔽一个用户，userId和screenName至少要有一个不为空
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要屏蔽的用户id</param>
        /// <param name="screenName">指定需要屏蔽的用户昵称</param>
        public void BlocksCreate(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "")
        {
            // POST with both identifiers sent. Nothing here checks that at least one is filled.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.BlocksCreate)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 取消屏蔽指定用户，userId和screenName至少要有一个不为空
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">指定需要取消屏蔽的用户id</param>
        /// <param name="screenName">指定需要取消屏蔽的用户昵称</param>
        public void BlocksDestroy(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "")
        {
            // Same parameters as BlocksCreate, sent to Urls.BlocksDestroy.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.BlocksDestroy)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 返回指定用户是否已经被屏蔽、userId和screenName至少要有一个不为空
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="userId">屏蔽目标用户id</param>
        /// <param name="screenName">屏蔽目标用户昵称</param>
        public void BlocksExits(Action<OAuthResponse> action, Action<Exception> fail, string userId = "", string screenName = "")
        {
            // Uses POST, like the two block-changing calls above, with the same two identifiers.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Post)
                                    .SetUrl(Urls.BlocksExists)
                                    .AddParameter(new Parameter("user_id", userId))
                                    .AddParameter(new Parameter("screen_name", screenName))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取用户的屏蔽用户列表,调用频率每个用户5次/小时
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        public void Blocking(Action<OAuthResponse> action, Action<Exception> fail)
        {
            // The summary gives a limit of 5 calls per user per hour. Nothing here counts calls,
            // so callers must pace them.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.BlocksBlocking)
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取地点列表
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是10</param>
        /// <param name="q">查询信息的关键词</param>
        /// <param name="lat">纬度</param>
        /// <param name="longGeo">经度</param>
        public void GetVenues(Action<OAuthResponse> action, Action<Exception> fail, int count = 10, string q = "", double lat = 0.0, double longGeo = 0.0)
        {
            // lat and longGeo use the invariant culture, so they always use a period as the
            // decimal mark. With the defaults, "0" is sent for both.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Venues)
                                    .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("q", q))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 获取指定地点的微博信息
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="count">指定返回的记录条数 默认是30最大是200</param>
        /// <param name="lat">纬度</param>
        /// <param name="longGeo">经度</param>
        /// <param name="vid">地点ID</param>
        /// <param name="sinceId">返回ID比since_id大的记录，即返回从某id以后的记录</param>
        /// <param name="maxId">返回ID小于或等于max_id的记录</param>
        public void LocationTimeLine(Action<OAuthResponse> action, Action<Exception> fail, int count = 30, double lat = 0.0, double longGeo = 0.0, string vid = "", string sinceId = "", string maxId = "")
        {
            // Same invariant formatting for the coordinates. vid, since_id and max_id are sent
            // even when empty, and count is not range-checked.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.LocationTimeLine)
                                    .AddParameter(new Parameter("lat", lat.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("long", longGeo.ToString(CultureInfo.InvariantCulture)))
                                    .AddParameter(new Parameter("vid", vid))
                                    .AddParameter(new Parameter("count", count.ToString()))
                                    .AddParameter(new Parameter("since_id", sinceId))
                                    .AddParameter(new Parameter("max_id", maxId))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 搜索推文、评论、用户、地点
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="q">查询信息的关键词</param>
        /// <param name="page">指定返回结果的页码</param>
        /// <param name="perPage">指定每页返回的记录数</param>
        public void Search(Action<OAuthResponse> action, Action<Exception> fail, string q, int page = 1, int perPage = 20)
        {
            // page and perPage are sent as decimal text, with defaults of 1 and 20.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.Search)
                                    .AddParameter(new Parameter("q", q))
                                    .AddParameter(new Parameter("page", page.ToString()))
                                    .AddParameter(new Parameter("per_page", perPage.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 搜索微博
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="q">查询微博的关键词</param>
        /// <param name="page">指定返回结果的页码</param>
        /// <param name="perPage">指定每页返回的记录数</param>
        /// <param name="trimUse">true：返回的user将只有user_id；false：返回完整user</param>
        public void SearchStatus(Action<OAuthResponse> action, Action<Exception> fail, string q, int page = 1, int perPage = 20, bool trimUse = true)
        {
            // Same paging as Search, plus the lowercase trim_user flag taken from trimUse.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.StatuesSearch)
                                    .AddParameter(new Parameter("q", q))
                                    .AddParameter(new Parameter("page", page.ToString()))
                                    .AddParameter(new Parameter("per_page", perPage.ToString()))
                                    .AddParameter(new Parameter("trim_user", trimUse ? "true" : "false"))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        /// <summary>
        /// 搜索用户
        /// </summary>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        /// <param name="q">查询用户的关键词</param>
        /// <param name="page">指定返回结果的页码</param>
        /// <param name="perPage">指定每页返回的记录数</param>
        public void SearchUser(Action<OAuthResponse> action, Action<Exception> fail, string q, int page = 1, int perPage = 20)
        {
            // Same paging as Search, sent to Urls.UserSearch.
            OAuthRequest request = requestBase
                                    .SetHttpMethod(HttpMethodType.Get)
                                    .SetUrl(Urls.UserSearch)
                                    .AddParameter(new Parameter("q", q))
                                    .AddParameter(new Parameter("page", page.ToString()))
                                    .AddParameter(new Parameter("per_page", perPage.ToString()))
                                    .CommitRequest();
            request.GetResponse(action, fail);
        }
        #endregion
    }
}
