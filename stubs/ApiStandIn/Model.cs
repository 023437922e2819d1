// Stand-in for the api.t.163.com service: the accounts, statuses and messages it keeps in memory.
namespace ApiStandIn;

class Account
{
    public const int HourlyLimit = 1000;

    public long Id;
    public string ScreenName, Name, RealName, Description = "", Province = "", City = "", ProfileImageUrl = "";
    public DateTimeOffset CreatedAt = DateTimeOffset.UtcNow;
    /// <summary>Whom this account follows, with the sequence number of each follow.</summary>
    public Dictionary<long, long> Following = new();
    public HashSet<long> Blocking = new();
    /// <summary>The statuses this account keeps as favorites, with when each was kept.</summary>
    public Dictionary<long, DateTimeOffset> Favorites = new();
    /// <summary>The newest mention, comment, message or follower that the account has listed.</summary>
    public Dictionary<string, long> LastRead = new();
    public int CallsThisHour;
    public DateTimeOffset HourStart = DateTimeOffset.MinValue;

    public void CountCall()
    {
        var now = DateTimeOffset.UtcNow;
        if (now - HourStart >= TimeSpan.FromHours(1))
        {
            HourStart = new DateTimeOffset(now.Year, now.Month, now.Day, now.Hour, 0, 0, TimeSpan.Zero);
            CallsThisHour = 0;
        }
        CallsThisHour++;
    }

    public long Read(string kind) => LastRead.TryGetValue(kind, out var seq) ? seq : 0;
}

class Status
{
    public long Id;
    public Account User;
    public string Text, Vid;
    public double Lat, Long;
    public DateTimeOffset CreatedAt = DateTimeOffset.UtcNow;
    /// <summary>The status this one comments on (IsComment) or retweets.</summary>
    public Status Parent;
    public bool IsComment;

    public bool IsRetweet => Parent != null && !IsComment;

    /// <summary>The first status of a retweet chain.</summary>
    public Status Root => IsRetweet ? Parent.Root : this;
}

class Message
{
    public long Id;
    public Account Sender, Recipient;
    public string Text;
    public DateTimeOffset CreatedAt = DateTimeOffset.UtcNow;
}

class Venue
{
    public string id { get; set; }
    public string name { get; set; }
    public string address { get; set; }
    public string city { get; set; }
    public string province { get; set; }
    public string state { get; set; }
    public string coordinates { get; set; }
}
