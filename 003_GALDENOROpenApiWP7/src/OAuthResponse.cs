/*
 * Wraps an HttpWebResponse into a snapshot. The constructor reads the whole body into ResponseText
 * and copies the status, headers and other metadata into read-only properties, so the object stays
 * usable after the caller closes the underlying response. IsSuccess is not derived from the status
 * code; it is whatever the caller passes, and the one-argument constructor passes true.
 */
using System;
using System.IO;
using System.Net;

namespace GALDENOR.Open.Api
{
    public class OAuthResponse
    {

        private HttpWebResponse _response;

        public OAuthResponse(HttpWebResponse response)
            : this(response, true) { }

        public OAuthResponse(HttpWebResponse response, bool isSuccess)
        {
            IsSuccess = isSuccess;

            if (response == null)
            {
                throw new Exception("Response 不能为 NULL");
            }
            _response = response;

            try
            {
                // Disposing the reader closes the response stream. A read failure is swallowed and
                // leaves ResponseText null, which differs from an empty body, which yields an
                // empty string.
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    ResponseText = reader.ReadToEnd();
                }
            }
            catch
            {
                ResponseText = null;
            }

            // HttpWebResponse reports -1 here when the server sent no content length.
            ContentLength = _response.ContentLength;
            ContentType = _response.ContentType;
            Headers = _response.Headers;
            Method = _response.Method;
            ResponseUri = _response.ResponseUri;
            StatusCode = _response.StatusCode;
            StatusDescription = _response.StatusDescription;

        }

        public bool IsSuccess
        {
            get;
            private set;
        }

        public string ResponseText
        {
            get;
            private set;
        }

        public long ContentLength
        {
            get;
            private set;
        }

        public string ContentType
        {
            get;
            private set;
        }

        public WebHeaderCollection Headers
        {
            get;
            private set;
        }

        public string Method
        {
            get;
            private set;
        }

        public Uri ResponseUri
        {
            get;
            private set;
        }

        public HttpStatusCode StatusCode
        {
            get;
            private set;
        }

        public string StatusDescription
        {
            get;
            private set;
        }
    }
}
