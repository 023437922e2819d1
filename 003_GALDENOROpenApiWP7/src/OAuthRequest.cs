/*
 * Builds OAuth-signed HTTP requests and sends them asynchronously. An OAuthRequest holds the
 * consumer, access token, URL, method, realm, parameter list and Authorization header. The
 * extension methods never change the instance they are called on; each returns a modified copy, so
 * callers chain them and keep the result. The expected order is: set the URL, method and
 * parameters, then call CommitRequest to compute the header from them, then call GetResponse.
 * GetResponse sends GET parameters in the query string or POST parameters as a form body, and
 * reports the outcome through callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.ComponentModel;

using System.Net;

using System.Security.Cryptography;


using GALDENOR.Open.Api.Model;
using Newtonsoft.Json;

using System.IO;
using System.Windows;



namespace GALDENOR.Open.Api.WP7
{
    internal class OAuthRequest
    {
        private OAuthRequest(Consumer consumer, AccessToken accessToken)
        {
            // Field initializers run before this body, so parameterList already exists. Parameters
            // is a read-only view over that list, so Add, Remove and Clear on it show through.
            Parameters = new ReadOnlyCollection<Parameter>(parameterList);

            Consumer = consumer;
            AccessToken = accessToken;
        }

        internal static OAuthRequest Create(Consumer consumer, AccessToken accessToken)
        {
            // A null consumer or token fails at once with ArgumentException, before any header can
            // be built.
            if (consumer == null || accessToken == null)
            {
                throw new ArgumentException("Consumer 和 AccessToken 不能为空。");
            }
            return new OAuthRequest(consumer, accessToken);
        }

        internal Consumer Consumer
        {
            private set;
            get;
        }

        internal AccessToken AccessToken
        {
            private set;
            get;
        }

        internal string RequestUrl
        {
            set;
            get;
        }

        /// <summary>
        /// DefaultValue is only metadata; Realm still starts null until SetRealm assigns it.
        /// </summary>
        [DefaultValue("realm.example")]
        internal string Realm
        {
            get;
            set;
        }


        internal HttpMethodType MethodType
        {
            get;
            set;
        }

        internal ReadOnlyCollection<Parameter> Parameters
        {
            get;
            set;
        }

        private List<Parameter> parameterList = new List<Parameter>();

        /// <summary>
        /// Assigning a new list replaces the field, but Parameters keeps viewing the list created
        /// at construction.
        /// </summary>
        internal List<Parameter> ParameterList
        {
            get
            {
                return parameterList;
            }
            set
            {
                parameterList = value;
            }
        }

        internal string AuthorizationHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Copies the consumer, token, URL, method, realm and header, and adds each item of
        /// Parameters to the new instance's own list. Later list changes on either request leave
        /// the other's list unchanged.
        /// </summary>
        internal OAuthRequest Copy()
        {
            var req = new OAuthRequest(Consumer, AccessToken);
            req.RequestUrl = this.RequestUrl;
            req.MethodType = this.MethodType;
            req.Realm = this.Realm;
            foreach (var p in this.Parameters)
            {
                req.ParameterList.Add(p);
            }
            req.AuthorizationHeader = this.AuthorizationHeader;

            return req;
        }
    }
    //
    // 摘要:
    //     设置 Http 请求所需的设置，如消费者密钥、授权密钥等

    internal static class OAuthRequestExtension
    {
        /// <summary>
        /// Like every setter here, this returns a changed copy and leaves req as it was.
        /// </summary>
        internal static OAuthRequest SetRealm(this OAuthRequest req, string realm)
        {
            var newReq = req.Copy();
            newReq.Realm = realm;
            return newReq;
        }

        /// <summary>
        /// 设置请求地址
        /// </summary>
        /// <param name="req">OAuthRequest实例</param>
        /// <param name="url">请求地址</param>
        /// <returns>OAuthRequest实例</returns>
        internal static OAuthRequest SetUrl(this OAuthRequest req, string url)
        {
            var newReq = req.Copy();
            newReq.RequestUrl = url;
            return newReq;
        }


        /// <summary>
        /// 设置请求类型
        /// </summary>
        /// <param name="req">OAuthRequest实例</param>
        /// <param name="type">请求类型</param>
        /// <returns>OAuthRequest实例</returns>
        internal static OAuthRequest SetHttpMethod(this OAuthRequest req, HttpMethodType type)
        {
            var newReq = req.Copy();
            newReq.MethodType = type;
            return newReq;
        }


        /// <summary>
        /// 设置请求参数
        /// </summary>
        /// <param name="req">OAuthRequest实例</param>
        /// <param name="args">请求参数</param>
        /// <returns>OAuthRequest实例</returns>
        internal static OAuthRequest AddParameter(this OAuthRequest req, params Parameter[] args)
        {
            var newReq = req.Copy();
            foreach (Parameter p in args)
            {
                // Parameters whose Value is null or empty are dropped: given values "20" and "",
                // only the first is added.
                if(!string.IsNullOrEmpty(p.Value))
                    newReq.ParameterList.Add(p);
            }
            return newReq;
        }


        internal static OAuthRequest ClearParameter(this OAuthRequest req)
        {
            var newReq = req.Copy();
            newReq.ParameterList.Clear();
            return newReq;
        }

        internal static OAuthRequest RemoveParameter(this OAuthRequest req, string parameterKey)
        {
            var newReq = req.Copy();
            // ToList takes a snapshot first, because removing from a List while enumerating it
            // throws. Every entry whose key equals parameterKey under ordinal comparison is
            // removed, duplicates included.
            var item = newReq.ParameterList.Where(p => parameterKey == p.Key).ToList();
            foreach (var p in item)
            {
                newReq.ParameterList.Remove(p);
            }


            return newReq;
        }


        /// <summary>
        /// 提交请求
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        internal static OAuthRequest CommitRequest(this OAuthRequest req)
        {
            // Checked before copying, so a missing URL throws and no header is computed.
            if (string.IsNullOrEmpty(req.RequestUrl))
            {
                throw new ArgumentException("未设置提交请求的地址");
            }

           var newReq= req.Copy();

            // The header is built from req's values, which equal the copy's, and it depends on the
            // URL, method and parameters. A setter called afterwards returns a copy that still
            // carries this header, so commit last.
            newReq.AuthorizationHeader = OAuthUtility.GenerateAuthorizationHeader(
                                        req.Realm,
                                        req.RequestUrl,
                                        null,
                                        req.MethodType,
                                        req.Consumer,
                                        req.AccessToken,
                                        null,
                                        req.Parameters);

            return newReq;

        }



        /// <summary>
        /// 获取请求结果
        /// </summary>
        /// <param name="req"></param>
        /// <param name="action"></param>
        /// <param name="fail"></param>
        internal static void GetResponse(this OAuthRequest req, Action<OAuthResponse> action, Action<Exception> fail)
        {
            HttpWebRequest hwRequest = null;
            // Only Get builds a query string; Post and Unknown both take the POST branch.
            if (req.MethodType == HttpMethodType.Get)
            {
                string url = req.RequestUrl;
                // The question mark is added only when there are parameters; with none, Join
                // returns an empty string and the URL stays as set. With count=20 and page=2, the
                // URL ends in home_timeline.json?count=20&page=2. Values go through UrlEncode;
                // keys are appended as they are.
                if (req.Parameters.Count > 0)
                {
                    url = url + "?";
                }

                url = url + string.Join("&", req.Parameters.Select(p => p.Key + "=" + p.Value.UrlEncode()).ToArray());

                hwRequest = WebRequest.Create(url) as HttpWebRequest;
                hwRequest.Method = "GET";
            }
            else
            {
                hwRequest = WebRequest.Create(req.RequestUrl) as HttpWebRequest;
                hwRequest.Method = "POST";
                hwRequest.ContentType = "application/x-www-form-urlencoded";

            }


            // If CommitRequest was not called, this sends whatever AuthorizationHeader holds, null
            // by default.
            hwRequest.Headers["Authorization"] = req.AuthorizationHeader;

            // Built for both methods but written only in the POST branch, as the UTF-8 bytes of
            // the same key=value pairs the GET branch puts in the URL.
            var Query = string.Join("&", req.Parameters.Select(p => p.Key + "=" + p.Value.UrlEncode()).ToArray());
            var postData = Encoding.UTF8.GetBytes(Query);




            if (hwRequest.Method == "POST")
            {
                try
                {
                    // The request and body bytes travel in AsyncState as a two-item array, which
                    // the callback reads back by index 0 and 1, so the order must match the casts.
                    hwRequest.BeginGetRequestStream
                        (
                        new AsyncCallback
                            (
                            
                                p =>
                                {
                                    try
                                    {
                                        var httpRequest = (HttpWebRequest)((object[])p.AsyncState)[0];
                                        var data = (byte[])((object[])p.AsyncState)[1];

                                        using (var requestStream = httpRequest.EndGetRequestStream(p))
                                        {
                                            // 写入参数数据与格式的字节
                                            requestStream.Write(data, 0, data.Length);
                                        }
                                     
                                        GetResponse(httpRequest,action,fail);
                                    }
                                    catch (Exception ex)
                                    {
                                        HandleErrors(ex, fail);
                                    }
                                }
                            ),
                    new object[]{
                            hwRequest,postData
                        });
                }
                catch (Exception ex)
                {
                    HandleErrors(ex, fail);
                }
            }
            else
            {
                GetResponse(hwRequest,action,fail);
            }
        }

        /// <summary>
        /// The response is requested asynchronously. action runs on the callback's thread, not the
        /// dispatcher, so UI work inside action must marshal itself.
        /// </summary>
        private static void GetResponse(HttpWebRequest request, Action<OAuthResponse> action, Action<Exception> fail)
        {
            try
            {
                request.BeginGetResponse(new AsyncCallback(o =>
                {
                    try
                    {

                        var hwRequest = (HttpWebRequest)o.AsyncState;
                        // EndGetResponse throws WebException for error statuses such as 404, so
                        // those reach fail rather than action, and every OAuthResponse made here
                        // has IsSuccess true.
                        var hwResponse = (HttpWebResponse)hwRequest.EndGetResponse(o);
                        var response = new OAuthResponse(hwResponse);

                        // The response is closed before action runs, as OAuthResponse has read it
                        // all, so it is closed even if action throws.
                        hwResponse.Close();

                        action(response);

                    }
                    catch (Exception ex)
                    {
                        // Exceptions thrown by action itself also land here and are passed to
                        // fail.
                        HandleErrors(ex, fail);
                    }
                }), request);
            }
            catch (Exception ex)
            {
                HandleErrors(ex, fail);
            }
        }


        private static void HandleErrors(Exception ex, Action<Exception> fail)
        {
            // A canceled request, as after Abort, is dropped silently: neither fail nor the
            // message box runs.
            var webExcep = ex as WebException;
            if (webExcep != null && webExcep.Status == WebExceptionStatus.RequestCanceled)
            {
                return;
            }

            if (fail != null)
            {
                // fail is posted to the UI dispatcher, so it runs later on the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    fail(ex);
                });
            }
            else
            {
                // With no fail callback, the error message is shown in a MessageBox on the UI
                // thread instead.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(ex.Message);
                });
            }
        }



    }


}
