using System.Net;
using System.Text.RegularExpressions;

namespace GALDENOR.Open.Api.WebSample.Tests;

/// <summary>
/// Does what a browser does with the served pages: keeps cookies, follows redirects, reaches
/// api.t.163.com through the stand-in as its proxy, and submits a page's form with its hidden
/// fields (view state, event validation, tokens).
/// </summary>
class Browser
{
    readonly HttpClient client = new(new HttpClientHandler
    {
        CookieContainer = new CookieContainer(),
        Proxy = new WebProxy("http://127.0.0.1:8163", BypassOnLocal: true)
    });

    public string Page { get; private set; }
    public Uri Address { get; private set; }

    public Browser Open(string url) => Load(client.GetAsync(url).Result);

    /// <summary>
    /// The form field name of the control whose id ends the name, as ASP.NET renders it.
    /// </summary>
    public string Name(string id) => Regex.Match(Page, $"name=\"([^\"]*\\${id}|{id})\"").Groups[1].Value;

    public Browser Submit(Dictionary<string, string> fields, (string Field, string FileName, byte[] Bytes)? file = null)
    {
        var values = Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]+)\"[^>]*?value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        foreach (var field in fields)
            values[field.Key] = field.Value;
        var form = Regex.Match(Page, "<form[^>]*action=\"([^\"]*)\"[^>]*>");
        var action = new Uri(Address, WebUtility.HtmlDecode(form.Groups[1].Value));
        if (!form.Value.Contains("multipart/form-data"))
            return Load(client.PostAsync(action, new FormUrlEncodedContent(values)).Result);
        var content = new MultipartFormDataContent("----browser" + Guid.NewGuid().ToString("N"));
        foreach (var value in values)
            content.Add(new StringContent(value.Value), value.Key);
        if (file is var (name, fileName, bytes))
            content.Add(new ByteArrayContent(bytes), name, fileName);
        return Load(client.PostAsync(action, content).Result);
    }

    Browser Load(HttpResponseMessage response)
    {
        Page = response.Content.ReadAsStringAsync().Result;
        Address = response.RequestMessage.RequestUri;
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"{(int)response.StatusCode} from {Address}: {Page}");
        return this;
    }
}
