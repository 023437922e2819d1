// Signs in with the synchronous library (001), posts the text given on the command line and
// prints the home timeline.
using System;
using GALDENOR.Open.Api;
using GALDENOR.Open.Api.Model;

if (args.Length == 0)
{
    Console.Error.WriteLine("usage: dotnet run -- <text to post>");
    return 1;
}
var service = new OAuthService("ConsumerKey", "ConsumerSecret");
service.GetRequestToken();
Console.WriteLine("Open this address, sign in, and type the PIN it shows:");
Console.WriteLine(service.GetAuthorizationURL());
service.GetAccessToken(Console.ReadLine()?.Trim());
Console.WriteLine("Signed in as " + service.VerifyCredentials().ScreenName);
service.Update(new Statues { Text = string.Join(" ", args) });
foreach (var status in service.GetHomeTimeLine(trimUser: false))
{
    Console.WriteLine($"{status.CreatedAt}  {status.User.ScreenName}: {status.Text}");
}
return 0;
