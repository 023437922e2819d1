// Stand-in for the api.t.163.com service: every API path that the SDK calls, doing its work on
// the data in memory and answering in the shapes that the SDK parses.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ApiStandIn;

partial class Service
{
    long seq;
    readonly List<Account> accounts = new();
    readonly List<Status> statuses = new();
    readonly List<Message> messages = new();
    readonly List<byte[]> pictures = new();
    readonly List<Venue> venues;

    public Service()
    {
        using (var data = typeof(Service).Assembly.GetManifestResourceStream("venues.json"))
            venues = JsonSerializer.Deserialize<List<Venue>>(data);

        // Statuses
        Route(@"/statuses/update\.json", (c, m) => StatusJson(Post(c, c.Required("status"), null, false), c.Me));
        Route(@"/statuses/show/(\d+)\.json", (c, m) => StatusJson(Find(m), c.Me));
        Route(@"/statuses/destroy/(\d+)\.json", (c, m) => Destroy(c, Find(m)));
        Route(@"/statuses/reply\.json", (c, m) => StatusJson(Post(c, c.Required("status"), Find(c.Required("id")), true), c.Me));
        Route(@"/statuses/retweet/(\d+)\.json", (c, m) => StatusJson(Post(c, c.Arg("status") ?? "转发微博", Find(m), false), c.Me));
        Route(@"/statuses/retweets/(\d+)\.json", (c, m) => Page(c, Retweets(Find(m))));
        Route(@"/statuses/(\d+)/retweeted_by\.json", (c, m) => Page(c, Retweets(Find(m)).GroupBy(r => r.User).Select(g => g.Last())));
        Route(@"/statuses/comments/(\d+)\.json", (c, m) => { var s = Find(m); return Page(c, statuses.Where(x => x.IsComment && x.Parent == s)); });
        Route(@"/statuses/upload\.json", (c, m) => Upload(c));
        Route(@"/statuses/topRetweets\.json", (c, m) => TopRetweets(c));

        // Timelines, newest first
        Route(@"/statuses/public_timeline\.json", (c, m) => Page(c, statuses.Where(s => !s.IsComment)));
        Route(@"/statuses/home_timeline\.json", (c, m) => Page(c, statuses.Where(s => !s.IsComment && (s.User == c.Me || c.Me.Following.ContainsKey(s.User.Id)))));
        Route(@"/statuses/user_timeline\.json", (c, m) =>
        {
            var name = c.Arg("name");
            var user = name == null ? FindUser(c, "user_id", "screen_name", true)
                : accounts.FirstOrDefault(a => a.Name == name) ?? throw new ApiError(404, "no such user");
            return Page(c, statuses.Where(s => !s.IsComment && s.User == user));
        });
        Route(@"/statuses/mentions\.json", (c, m) => MarkRead(c, "mentions", Page(c, statuses.Where(s => Mentions(s, c.Me)))));
        Route(@"/statuses/retweets_of_me\.json", (c, m) =>
            Window(c, statuses.Where(r => r.IsRetweet && r.Parent.User == c.Me && r.User != c.Me), r => r.Id)
                .Select(r => new { created_at = Time(r.CreatedAt), retweeted_status = StatusJson(r.Parent, c.Me) }).ToList());
        Route(@"/statuses/comments_by_me\.json", (c, m) => Page(c, statuses.Where(s => s.IsComment && s.User == c.Me)));
        Route(@"/statuses/comments_to_me\.json", (c, m) => MarkRead(c, "comments", Page(c, statuses.Where(s => CommentsTo(s, c.Me)))));
        Route(@"/statuses/location_timeline\.json", (c, m) => LocationTimeline(c));

        // People
        Route(@"/users/show\.json", (c, m) => UserJson(c.Arg("name") is string name
            ? accounts.FirstOrDefault(a => a.Name == name) ?? throw new ApiError(404, "no such user")
            : FindUser(c, c.Arg("id") != null ? "id" : "user_id", "screen_name", true), c.Me));
        Route(@"/users/suggestions\.json", (c, m) => new
        {
            users = accounts.Where(a => a != c.Me && !c.Me.Following.ContainsKey(a.Id) && !c.Me.Blocking.Contains(a.Id)).OrderByDescending(a => a.Id)
                .Take(c.Int("count", 30)).Select(a => UserJson(a, c.Me)).ToList()
        });
        Route(@"/users/suggestions_i_followers\.json", (c, m) => new
        {
            users = FollowersOf(c.Me).Where(a => !c.Me.Following.ContainsKey(a.Id)).Select(a => UserJson(a, c.Me)).ToList()
        });
        Route(@"/statuses/friends\.json", (c, m) =>
        {
            var user = FindUser(c, "user_id", "screen_name", true);
            return Cursor(c, user.Following.OrderByDescending(f => f.Value).Select(f => accounts.First(a => a.Id == f.Key)).ToList());
        });
        Route(@"/statuses/followers\.json", (c, m) =>
        {
            var user = FindUser(c, "user_id", "screen_name", true);
            var page = Cursor(c, FollowersOf(user).OrderByDescending(a => a.Following[user.Id]).ToList());
            return user == c.Me ? MarkRead(c, "followers", page) : page;
        });
        Route(@"/friendships/create\.json", (c, m) =>
        {
            var user = Other(c, FindUser(c, "user_id", "screen_name", false));
            if (!c.Me.Following.ContainsKey(user.Id))
                c.Me.Following[user.Id] = ++seq;
            return UserJson(user, c.Me);
        });
        Route(@"/friendships/destroy\.json", (c, m) =>
        {
            var user = FindUser(c, "user_id", "screen_name", false);
            c.Me.Following.Remove(user.Id);
            return UserJson(user, c.Me);
        });
        Route(@"/friendships/show\.json", (c, m) =>
        {
            var source = FindUser(c, "source_id", "source_screen_name", true);
            var target = FindUser(c, "target_id", "target_screen_name", false);
            return new { source = Relation(source, target), target = Relation(target, source) };
        });
        Route(@"/blocks/create\.json", (c, m) =>
        {
            var user = Other(c, FindUser(c, "user_id", "screen_name", false));
            c.Me.Blocking.Add(user.Id);
            return UserJson(user, c.Me);
        });
        Route(@"/blocks/destroy\.json", (c, m) =>
        {
            var user = FindUser(c, "user_id", "screen_name", false);
            c.Me.Blocking.Remove(user.Id);
            return UserJson(user, c.Me);
        });
        Route(@"/blocks/exists\.json", (c, m) => UserJson(FindUser(c, "user_id", "screen_name", false), c.Me));
        Route(@"/blocks/blocking\.json", (c, m) => accounts.Where(a => c.Me.Blocking.Contains(a.Id)).Select(a => UserJson(a, c.Me)).ToList());

        // Direct messages
        Route(@"/direct_messages\.json", (c, m) => MarkRead(c, "direct_messages", Messages(c, x => x.Recipient == c.Me)));
        Route(@"/direct_messages/sent\.json", (c, m) => Messages(c, x => x.Sender == c.Me));
        Route(@"/direct_messages/new\.json", (c, m) =>
        {
            var to = c.Required("user");
            var recipient = accounts.FirstOrDefault(a => a.ScreenName == to || a.Id.ToString() == to) ?? throw new ApiError(404, "no such user");
            var message = new Message { Id = ++seq, Sender = c.Me, Recipient = recipient, Text = c.Required("text") };
            messages.Add(message);
            return MessageJson(message, c.Me);
        });
        Route(@"/direct_messages/destroy/(\d+)\.json", (c, m) =>
        {
            var message = messages.FirstOrDefault(x => x.Id.ToString() == m.Groups[1].Value && (x.Sender == c.Me || x.Recipient == c.Me))
                ?? throw new ApiError(404, "no such message");
            messages.Remove(message);
            return MessageJson(message, c.Me);
        });

        // Favorites
        Route(@"/favorites/create/(\d+)\.json", (c, m) =>
        {
            var s = Find(m);
            c.Me.Favorites.TryAdd(s.Id, DateTimeOffset.UtcNow);
            return StatusJson(s, c.Me);
        });
        Route(@"/favorites/destroy/(\d+)\.json", (c, m) =>
        {
            var s = Find(m);
            c.Me.Favorites.Remove(s.Id);
            return StatusJson(s, c.Me);
        });
        Route(@"/favorites/([^/]+)\.json", (c, m) =>
        {
            var id = m.Groups[1].Value;
            var user = accounts.FirstOrDefault(a => a.Id.ToString() == id || a.ScreenName == id) ?? throw new ApiError(404, "no such user");
            var since = c.Id("since_id");
            return statuses.Where(s => user.Favorites.ContainsKey(s.Id) && (since == null || s.Id > since))
                .OrderByDescending(s => user.Favorites[s.Id]).Take(Count(c)).Select(s => StatusJson(s, c.Me)).ToList();
        });

        // Account
        Route(@"/account/verify_credentials\.json", (c, m) => UserJson(c.Me, c.Me));
        Route(@"/account/update_profile\.json", (c, m) =>
        {
            var me = c.Me;
            me.Name = Checked(c, "nick_name", NickName) ?? me.Name;
            me.RealName = Checked(c, "real_name", RealName) ?? me.RealName;
            me.Description = Checked(c, "description", @"^[\s\S]{0,160}$") ?? me.Description;
            me.Province = c.Arg("province") ?? me.Province;
            me.City = c.Arg("city") ?? me.City;
            return UserJson(me, me);
        });
        Route(@"/account/update_profile_image\.json", (c, m) =>
        {
            c.Me.ProfileImageUrl = c.Required("image");
            return UserJson(c.Me, c.Me);
        });
        Route(@"/account/activate\.json", (c, m) => Activate(c));
        Route(@"/account/rate_limit_status\.json", (c, m) =>
        {
            var reset = c.Me.HourStart.AddHours(1);
            return new
            {
                remaining_hits = Math.Max(0, Account.HourlyLimit - c.Me.CallsThisHour),
                hourly_limit = Account.HourlyLimit,
                reset_time_in_seconds = (int)(reset - DateTimeOffset.UtcNow).TotalSeconds,
                reset_time = Time(reset)
            };
        });
        Route(@"/reminds/message/latest\.json", (c, m) => new
        {
            mentions = statuses.Count(s => Mentions(s, c.Me) && s.Id > c.Me.Read("mentions")),
            comments = statuses.Count(s => CommentsTo(s, c.Me) && s.Id > c.Me.Read("comments")),
            direct_messages = messages.Count(x => x.Recipient == c.Me && x.Id > c.Me.Read("direct_messages")),
            followers = accounts.Count(a => a.Following.TryGetValue(c.Me.Id, out var since) && since > c.Me.Read("followers"))
        });

        // Trends, places and search
        Route(@"/trends/recommended\.json", (c, m) => new
        {
            trends = statuses.Where(s => !s.IsComment)
                .SelectMany(s => Regex.Matches(s.Text, @"#([^#\s]+)#").Select(t => t.Groups[1].Value).Distinct())
                .GroupBy(t => t).OrderByDescending(g => g.Count()).ThenBy(g => g.Key, StringComparer.Ordinal)
                .Select(g => new { name = g.Key, query = "#" + g.Key + "#", url = "http://api.t.163.com/statuses/search.json?q=" + Uri.EscapeDataString("#" + g.Key + "#") })
                .ToList()
        });
        Route(@"/location/venues\.json", (c, m) =>
        {
            var q = c.Arg("q");
            double lat = c.Double("lat"), lng = c.Double("long");
            return new
            {
                venues = venues.Where(v => q == null || v.name.Contains(q) || v.address.Contains(q) || v.city.Contains(q))
                    .OrderBy(v => Km(lat, lng, Coordinates(v)[0], Coordinates(v)[1])).Take(c.Int("count", 10)).ToList()
            };
        });
        Route(@"/search\.json", (c, m) => new
        {
            statuses = Paged(c, StatusesMatching(c)).Select(s => StatusJson(s, c.Me)).ToList(),
            users = Paged(c, UsersMatching(c)).Select(a => UserJson(a, c.Me)).ToList()
        });
        Route(@"/statuses/search\.json", (c, m) => Paged(c, StatusesMatching(c)).Select(s => StatusJson(s, c.Me, c.Arg("trim_user") == "true")).ToList());
        Route(@"/users/search\.json", (c, m) => Paged(c, UsersMatching(c)).Select(a => UserJson(a, c.Me)).ToList());
    }

    // ---- Statuses ----

    Status Find(Match m) => Find(m.Groups[1].Value);

    Status Find(string id) => statuses.FirstOrDefault(s => s.Id.ToString() == id) ?? throw new ApiError(404, "no such status: " + id);

    Status Post(Call c, string text, Status parent, bool isComment)
    {
        var s = new Status
        {
            Id = ++seq, User = c.Me, Text = text, Parent = parent, IsComment = isComment,
            Vid = c.Arg("vid"), Lat = c.Double("lat"), Long = c.Double("long")
        };
        var venue = venues.FirstOrDefault(v => v.id == s.Vid);
        if (venue != null && s.Lat == 0 && s.Long == 0)
            (s.Lat, s.Long) = (Coordinates(venue)[0], Coordinates(venue)[1]);
        statuses.Add(s);
        return s;
    }

    object Destroy(Call c, Status s)
    {
        if (s.User != c.Me)
            throw new ApiError(403, "only one's own status can be deleted");
        statuses.Remove(s);
        return StatusJson(s, c.Me);
    }

    IEnumerable<Status> Retweets(Status s) => statuses.Where(r => r.IsRetweet && (r.Parent == s || r.Root == s));

    static bool Mentions(Status s, Account me) =>
        s.User != me && Regex.IsMatch(s.Text, "@" + Regex.Escape(me.ScreenName) + @"(?![\w-])");

    static bool CommentsTo(Status s, Account me) => s.IsComment && s.Parent.User == me && s.User != me;

    object LocationTimeline(Call c)
    {
        var vid = c.Arg("vid");
        double lat = c.Double("lat"), lng = c.Double("long");
        if (vid == null && lat == 0 && lng == 0)
            throw new ApiError(400, "vid, or lat and long, is required");
        return Page(c, statuses.Where(s => !s.IsComment && (vid != null ? s.Vid == vid
            : (s.Lat != 0 || s.Long != 0) && Km(lat, lng, s.Lat, s.Long) <= 5)));
    }

    object TopRetweets(Call c)
    {
        var type = c.Arg("type") ?? "oneHour";
        if (type != "oneHour" && type != "oneWeek")
            throw new ApiError(400, "type is oneHour or oneWeek");
        var since = DateTimeOffset.UtcNow - (type == "oneHour" ? TimeSpan.FromHours(1) : TimeSpan.FromDays(7));
        return statuses.Where(r => r.IsRetweet && r.CreatedAt >= since && statuses.Contains(r.Root))
            .GroupBy(r => r.Root).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key.Id).Take(c.Int("size", 50))
            .Select(g => new { count = g.Count(), retweet_count = Retweets(g.Key).Count(), status = StatusJson(g.Key, c.Me) }).ToList();
    }

    /// <summary>
    /// Keeps the picture of the multipart body's "pic" part. The SDK writes that body with the
    /// machine's line ends, so a part's head may end in a blank line of LF alone or of CRLF.
    /// </summary>
    object Upload(Call c)
    {
        var boundary = Regex.Match(c.ContentType, @"boundary=""?([^"";]+)").Groups[1].Value;
        if (boundary == "")
            throw new ApiError(400, "a multipart/form-data body is required");
        foreach (var part in Encoding.Latin1.GetString(c.Body).Split("--" + boundary))
        {
            int lf = part.IndexOf("\n\n"), crlf = part.IndexOf("\r\n\r\n");
            var newline = crlf >= 0 && (lf < 0 || crlf < lf) ? "\r\n" : "\n";
            int headEnd = newline == "\r\n" ? crlf : lf;
            if (headEnd < 0 || !part.Substring(0, headEnd).Contains("name=\"pic\""))
                continue;
            var data = part.Substring(headEnd + 2 * newline.Length);
            if (data.EndsWith(newline))
                data = data.Substring(0, data.Length - newline.Length);
            pictures.Add(Encoding.Latin1.GetBytes(data));
            return new { upload_image_url = "http://api.t.163.com/pictures/" + (pictures.Count - 1) };
        }
        throw new ApiError(400, "pic is required");
    }

    // ---- People ----

    Account NewAccount(string screenName)
    {
        var account = new Account { Id = ++seq, ScreenName = screenName, Name = screenName };
        accounts.Add(account);
        return account;
    }

    /// <summary>
    /// The account named by its id or screen name; with neither, the caller's own where orMe.
    /// </summary>
    Account FindUser(Call c, string idArg, string nameArg, bool orMe)
    {
        string id = c.Arg(idArg), name = c.Arg(nameArg);
        if (id == null && name == null)
            return orMe ? c.Me : throw new ApiError(400, idArg + " or " + nameArg + " is required");
        return accounts.FirstOrDefault(a => id != null ? a.Id.ToString() == id : a.ScreenName == name)
            ?? throw new ApiError(404, "no such user: " + (id ?? name));
    }

    static Account Other(Call c, Account user) =>
        user != c.Me ? user : throw new ApiError(400, "that is one's own account");

    IEnumerable<Account> FollowersOf(Account user) => accounts.Where(a => a.Following.ContainsKey(user.Id));

    static object Relation(Account a, Account other) => new
    {
        id = a.Id.ToString(), screen_name = a.ScreenName,
        following = a.Following.ContainsKey(other.Id), followed_by = other.Following.ContainsKey(a.Id)
    };

    object Cursor(Call c, List<Account> list)
    {
        const int size = 30;
        int page = Math.Max(1, c.Int("cursor", 1));
        return new
        {
            total_number = list.Count,
            users = list.Skip((page - 1) * size).Take(size).Select(a => UserJson(a, c.Me)).ToList(),
            next_cursor = page * size < list.Count ? page + 1 : -1,
            previous_cursor = page > 1 ? page - 1 : -1
        };
    }

    // ---- Account ----

    const string NickName = @"^[\u4e00-\u9fa5A-Za-z0-9_-]{3,30}$";
    const string RealName = @"^[\u4e00-\u9fa5]{2,4}$";

    static string Checked(Call c, string name, string pattern)
    {
        var value = c.Arg(name);
        return value == null || Regex.IsMatch(value, pattern) ? value : throw new ApiError(400, name + " is not valid");
    }

    object Activate(Call c)
    {
        var nickName = Checked(c, "nick_name", NickName) ?? throw new ApiError(400, "nick_name is required");
        var realName = Checked(c, "real_name", RealName) ?? throw new ApiError(400, "real_name is required");
        if (!Regex.IsMatch(c.Required("mobile"), @"^1[3-9]\d{9}$"))
            throw new ApiError(400, "mobile is not valid");
        if (!IdNumber(c.Required("id_num")))
            throw new ApiError(400, "id_num is not valid");
        (c.Me.Name, c.Me.RealName) = (nickName, realName);
        return new { id = c.Me.Id.ToString() };
    }

    /// <summary>
    /// A 15-digit number, or 17 digits and the check digit (ISO 7064 MOD 11-2, X for 10).
    /// </summary>
    static bool IdNumber(string id)
    {
        if (Regex.IsMatch(id, @"^\d{15}$"))
            return true;
        if (!Regex.IsMatch(id, @"^\d{17}[\dXx]$"))
            return false;
        int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        int sum = weights.Select((w, i) => w * (id[i] - '0')).Sum();
        return char.ToUpperInvariant(id[17]) == "10X98765432"[sum % 11];
    }

    // ---- Lists and replies ----

    static int Count(Call c) => Math.Min(200, c.Int("count", 20));

    static IEnumerable<T> Window<T>(Call c, IEnumerable<T> items, Func<T, long> id)
    {
        long? since = c.Id("since_id"), max = c.Id("max_id");
        return items.Where(i => (since == null || id(i) > since) && (max == null || id(i) <= max))
            .OrderByDescending(id).Take(Count(c));
    }

    List<Dictionary<string, object>> Page(Call c, IEnumerable<Status> list) =>
        Window(c, list, s => s.Id).Select(s => StatusJson(s, c.Me, c.Arg("trim_user") == "true")).ToList();

    static IEnumerable<T> Paged<T>(Call c, IEnumerable<T> items)
    {
        int perPage = c.Int("per_page", 20);
        return items.Skip((Math.Max(1, c.Int("page", 1)) - 1) * perPage).Take(perPage);
    }

    IEnumerable<Status> StatusesMatching(Call c)
    {
        var q = c.Required("q");
        return statuses.Where(s => !s.IsComment && s.Text.Contains(q, StringComparison.OrdinalIgnoreCase)).OrderByDescending(s => s.Id);
    }

    IEnumerable<Account> UsersMatching(Call c)
    {
        var q = c.Required("q");
        return accounts.Where(a => a.ScreenName.Contains(q, StringComparison.OrdinalIgnoreCase) || a.Name.Contains(q, StringComparison.OrdinalIgnoreCase));
    }

    object Messages(Call c, Func<Message, bool> which) =>
        Window(c, messages.Where(which), x => x.Id).Select(x => MessageJson(x, c.Me)).ToList();

    /// <summary>
    /// Notes that the account has listed everything of that kind up to now, for reminds.
    /// </summary>
    T MarkRead<T>(Call c, string kind, T page)
    {
        c.Me.LastRead[kind] = seq;
        return page;
    }

    static string Time(DateTimeOffset t) =>
        t.ToOffset(TimeSpan.FromHours(8)).ToString("ddd MMM dd HH:mm:ss +0800 yyyy", CultureInfo.InvariantCulture);

    static double[] Coordinates(Venue v) =>
        v.coordinates.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();

    static double Km(double lat1, double long1, double lat2, double long2)
    {
        var x = (long2 - long1) * Math.Cos((lat1 + lat2) / 2 * Math.PI / 180);
        var y = lat2 - lat1;
        return Math.Sqrt(x * x + y * y) * 111.2;
    }

    Dictionary<string, object> UserJson(Account a, Account viewer) => new()
    {
        ["id"] = a.Id.ToString(),
        ["screen_name"] = a.ScreenName,
        ["name"] = a.Name,
        ["realName"] = a.RealName,
        ["location"] = (a.Province + " " + a.City).Trim(),
        ["description"] = a.Description,
        ["profile_image_url"] = a.ProfileImageUrl,
        ["followers_count"] = FollowersOf(a).Count(),
        ["friends_count"] = a.Following.Count,
        ["statuses_count"] = statuses.Count(s => s.User == a && !s.IsComment),
        ["favourites_count"] = a.Favorites.Count,
        ["created_at"] = Time(a.CreatedAt),
        ["following"] = viewer?.Following.ContainsKey(a.Id) == true,
        ["followed_by"] = viewer != null && a.Following.ContainsKey(viewer.Id),
        ["blocking"] = viewer?.Blocking.Contains(a.Id) == true
    };

    Dictionary<string, object> StatusJson(Status s, Account viewer, bool trimUser = false)
    {
        var json = new Dictionary<string, object>
        {
            ["id"] = s.Id.ToString(),
            ["cursor_id"] = s.Id.ToString(),
            ["text"] = s.Text,
            ["source"] = "api.t.163.com stand-in",
            ["created_at"] = Time(s.CreatedAt),
            ["user"] = trimUser ? new Dictionary<string, object> { ["id"] = s.User.Id.ToString() } : UserJson(s.User, viewer),
            ["retweet_count"] = Retweets(s).Count(),
            ["comments_count"] = statuses.Count(x => x.IsComment && x.Parent == s),
            ["favorited"] = viewer?.Favorites.ContainsKey(s.Id) == true
        };
        if (viewer != null && viewer.Favorites.TryGetValue(s.Id, out var favoritedAt))
            json["favorited_at"] = Time(favoritedAt);
        foreach (var (prefix, other) in new[] { ("in_reply_to_", s.Parent), ("root_in_reply_to_", s.IsRetweet ? s.Root : null) })
        {
            if (other == null)
                continue;
            json[prefix + "status_id"] = other.Id.ToString();
            json[prefix + "status_text"] = other.Text;
            json[prefix + "user_id"] = other.User.Id.ToString();
            json[prefix + "screen_name"] = other.User.ScreenName;
            json[prefix + "user_name"] = other.User.Name;
        }
        return json;
    }

    object MessageJson(Message m, Account viewer) => new
    {
        id = m.Id.ToString(),
        text = m.Text,
        created_at = Time(m.CreatedAt),
        sender_id = m.Sender.Id.ToString(),
        sender_screen_name = m.Sender.ScreenName,
        recipient_id = m.Recipient.Id.ToString(),
        recipient_screen_name = m.Recipient.ScreenName,
        sender = UserJson(m.Sender, viewer),
        recipient = UserJson(m.Recipient, viewer)
    };
}
