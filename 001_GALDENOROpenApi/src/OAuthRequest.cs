using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using GALDENOR.Open.Api.Model;

namespace GALDENOR.Open.Api
{
    /// <summary>
    /// The synchronous twin of the WP7 request builder: every extension method returns a copy, so
    /// a configured request can be reused as a template without being changed.
    /// </summary>
    internal class OAuthRequest
    {
        private OAuthRequest(Consumer consumer, AccessToken accessToken)
        {
            Parameters = new ReadOnlyCollection<Parameter>(ParameterList);
            Consumer = consumer;
            AccessToken = accessToken;
        }

        /// <summary>
        /// The consumer is required because every request is signed with it; the access token is
        /// null for a call that needs no login, such as the public timeline before signing in.
        /// </summary>
        internal static OAuthRequest Create(Consumer consumer, AccessToken accessToken)
        {
            if (consumer == null)
            {
                throw new ArgumentException("Consumer 不能为空。");
            }
            return new OAuthRequest(consumer, accessToken);
        }

        internal Consumer Consumer { get; private set; }

        internal AccessToken AccessToken { get; private set; }

        internal string RequestUrl { get; set; }

        internal string Realm { get; set; }

        internal HttpMethodType MethodType { get; set; }

        /// <summary>
        /// How many times a failed request is sent again before its error is thrown.
        /// </summary>
        internal int RetryCount { get; set; }

        /// <summary>
        /// Status codes for which an error reply comes back as a failed OAuthResponse instead of
        /// being retried or thrown.
        /// </summary>
        internal Func<int, bool> IgnoreStatusCodeCondition { get; set; }

        internal ReadOnlyCollection<Parameter> Parameters { get; private set; }

        internal readonly List<Parameter> ParameterList = new List<Parameter>();

        internal string AuthorizationHeader { get; set; }

        internal OAuthRequest Copy()
        {
            var req = new OAuthRequest(Consumer, AccessToken);
            req.RequestUrl = this.RequestUrl;
            req.Realm = this.Realm;
            req.MethodType = this.MethodType;
            req.RetryCount = this.RetryCount;
            req.IgnoreStatusCodeCondition = this.IgnoreStatusCodeCondition;
            req.ParameterList.AddRange(this.Parameters);
            req.AuthorizationHeader = this.AuthorizationHeader;
            return req;
        }
    }

    internal static class OAuthRequestExtension
    {
        internal static OAuthRequest SetRealm(this OAuthRequest req, string realm)
        {
            var newReq = req.Copy();
            newReq.Realm = realm;
            return newReq;
        }

        internal static OAuthRequest SetRetryCount(this OAuthRequest req, int retryCount)
        {
            var newReq = req.Copy();
            newReq.RetryCount = retryCount;
            return newReq;
        }

        internal static OAuthRequest SetIgnoreStatusCodeCondition(this OAuthRequest req, Func<int, bool> condition)
        {
            var newReq = req.Copy();
            newReq.IgnoreStatusCodeCondition = condition;
            return newReq;
        }

        internal static OAuthRequest SetHttpMethod(this OAuthRequest req, HttpMethodType type)
        {
            var newReq = req.Copy();
            newReq.MethodType = type;
            return newReq;
        }

        internal static OAuthRequest SetUrl(this OAuthRequest req, string url)
        {
            var newReq = req.Copy();
            newReq.RequestUrl = url;
            return newReq;
        }

        /// <summary>
        /// Parameters with a null or empty value are dropped, so an optional argument can be
        /// passed unconditionally.
        /// </summary>
        internal static OAuthRequest AddParameter(this OAuthRequest req, params Parameter[] args)
        {
            var newReq = req.Copy();
            foreach (Parameter p in args)
            {
                if (!string.IsNullOrEmpty(p.Value))
                    newReq.ParameterList.Add(p);
            }
            return newReq;
        }

        /// <summary>
        /// 签名并生成授权头；未设置地址时抛出
        /// </summary>
        internal static OAuthRequest CommitRequest(this OAuthRequest req)
        {
            if (string.IsNullOrEmpty(req.RequestUrl))
            {
                throw new ArgumentException("未设置提交请求的地址");
            }
            var newReq = req.Copy();
            newReq.AuthorizationHeader = OAuthUtility.GenerateAuthorizationHeader(
                req.Realm, req.RequestUrl, null, req.MethodType, req.Consumer, req.AccessToken, null, req.Parameters);
            return newReq;
        }

        /// <summary>
        /// 获取请求结果。GET 的参数在查询串中，POST 的参数在表单正文中。
        /// An error reply whose status code the ignore condition matches comes back with IsSuccess
        /// false; any other error is sent again up to RetryCount times, then thrown.
        /// </summary>
        internal static OAuthResponse GetResponse(this OAuthRequest req)
        {
            var query = string.Join("&", req.Parameters.Select(p => p.Key + "=" + p.Value.UrlEncode()).ToArray());
            for (int tried = 0; ; tried++)
            {
                HttpWebRequest hwRequest;
                if (req.MethodType == HttpMethodType.Post)
                {
                    hwRequest = (HttpWebRequest)WebRequest.Create(req.RequestUrl);
                    hwRequest.Method = "POST";
                    hwRequest.ContentType = "application/x-www-form-urlencoded";
                }
                else
                {
                    hwRequest = (HttpWebRequest)WebRequest.Create(query.Length > 0 ? req.RequestUrl + "?" + query : req.RequestUrl);
                    hwRequest.Method = "GET";
                }
                hwRequest.Headers["Authorization"] = req.AuthorizationHeader;

                try
                {
                    if (hwRequest.Method == "POST")
                    {
                        var postData = Encoding.UTF8.GetBytes(query);
                        using (Stream requestStream = hwRequest.GetRequestStream())
                        {
                            requestStream.Write(postData, 0, postData.Length);
                        }
                    }
                    return new OAuthResponse((HttpWebResponse)hwRequest.GetResponse());
                }
                catch (WebException ex)
                {
                    var errorResponse = ex.Response as HttpWebResponse;
                    if (errorResponse != null && req.IgnoreStatusCodeCondition != null
                        && req.IgnoreStatusCodeCondition((int)errorResponse.StatusCode))
                    {
                        return new OAuthResponse(errorResponse, false);
                    }
                    if (tried >= req.RetryCount)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
