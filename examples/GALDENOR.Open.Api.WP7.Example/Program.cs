// Signs in with the callback library for Windows Phone 7 (003), posts the text given on the
// command line and prints the home timeline. Each call hands its result to a callback on another
// thread; the program waits for each in turn.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALDENOR.Open.Api;
using GALDENOR.Open.Api.Model;
using GALDENOR.Open.Api.WP7;
using Newtonsoft.Json;

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: dotnet run -- <text to post>");
    return 1;
}
var service = new OAuthService();
var url = Wait<string>((ok, fail) => service.GetRequestToken(new Consumer("ConsumerKey", "ConsumerSecret"), HttpMethodType.Get, ok, fail));
Console.WriteLine("Open this address, sign in, and type the PIN it shows:");
Console.WriteLine(url);
Wait<AccessToken>((ok, fail) => service.GetAccessToken(Console.ReadLine()?.Trim(), ok, fail));
Console.WriteLine("Signed in as " + Wait<Users>(service.VerifyCredentials).ScreenName);
Wait<OAuthResponse>((ok, fail) => service.Update(ok, fail, new Statues { Text = string.Join(" ", args) }));
var timeline = Wait<OAuthResponse>((ok, fail) => service.GetHomeTimeLine(ok, fail, trimUser: false));
foreach (var status in JsonConvert.DeserializeObject<List<Statues>>(timeline.ResponseText))
{
    Console.WriteLine($"{status.CreatedAt}  {status.User.ScreenName}: {status.Text}");
}
return 0;

static T Wait<T>(Action<Action<T>, Action<Exception>> call)
{
    var done = new TaskCompletionSource<T>();
    call(result => done.SetResult(result), error => done.SetException(error));
    return done.Task.GetAwaiter().GetResult();
}
