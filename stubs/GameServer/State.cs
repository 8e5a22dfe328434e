// Stand-in server state for the game's web servers: users, daily data, posts, events, tournaments and shop credits, kept in memory.
public class User
{
    public string Id, Version = "", Nation = "", PlayTime = "";
    public int Stage, Dia, Honor, Rebirth;
    public long DailyDay = -1;                                        // server day of the last set_daily_data
    public Dictionary<string, long> Packs = new Dictionary<string, long>();   // month1/month2 -> start day
    public List<Post> Posts = new List<Post>();
}
public record Post(int post_idx, string open_flag);
public record Event(int event_idx, long start_time, long end_time);
public class Credit { public string User, Product, Ref; public bool Used; }

public class Team { public int Idx, Group, NameIdx; public string Nation, Continent; }
public class Member
{
    public string Id, Nation;
    public int Group, Stage = 1;
    public string Saved;                                              // user_data (JSON) sent at join
    public bool Exited, Claimed;
    public Team Team;
}
public class Round
{
    public string Kind, Date;
    public long End;
    public List<Member> Members = new List<Member>();
    public List<Team> Teams = new List<Team>();
}

public class State
{
    public long Offset;
    public string GameVersion;
    public HashSet<string> Blocked;
    public Dictionary<string, User> Users = new Dictionary<string, User>();
    public List<Event> Events = new List<Event>();
    public List<Credit> Credits = new List<Credit>();
    public Dictionary<string, Round> Rounds = new Dictionary<string, Round>();

    public State(string version, string blocked)
    {
        GameVersion = version;
        Blocked = new HashSet<string>(blocked.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        long start = Day * 86400;   // every event the game knows (1 solo, 2 mileage, 3 tournament x2, 4 ads, 5 rebirth) runs from today 00:00 for 7 days
        for (int i = 1; i <= 5; i++) Events.Add(new Event(i, start, start + 7 * 86400));
    }

    public long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Offset;
    public long Day => Now / 86400;
    // "1.0.0" -> 100, "9999" -> 9999: the int the client compares with its AppVersion.
    public int VersionNumber => int.TryParse(new string(GameVersion.Where(char.IsDigit).ToArray()), out int v) ? v : 0;
    public bool EventOn(int idx) => Events.Any(e => e.event_idx == idx && e.start_time <= Now && Now < e.end_time);

    public User User(string id)
    {
        if (!Users.TryGetValue(id, out User u)) Users[id] = u = new User { Id = id };
        return u;
    }

    // month pack state for the daily calls: (purchased, remaining days); an ended pack answers -1 once, then is gone.
    public (int, int) Pack(User u, string product, bool consume)
    {
        if (!u.Packs.TryGetValue(product, out long start)) return (0, -1);
        int remain = 29 - (int)(Day - start);
        if (remain >= 0) return (1, remain);
        if (consume) u.Packs.Remove(product);
        return (1, -1);
    }

    // The round a user joins now: one a day per kind, ending at the next 00:00 (UTC, server clock).
    public Round Current(string kind)
    {
        string date = DateTimeOffset.FromUnixTimeSeconds(Now).UtcDateTime.ToString("yyyy-MM-dd");
        if (!Rounds.TryGetValue(kind + "/" + date, out Round r))
            Rounds[kind + "/" + date] = r = new Round { Kind = kind, Date = date, End = (Day + 1) * 86400 };
        return r;
    }

    // The user's round by join date, or (join_date not sent, as on exit) the latest round holding the user.
    public (Round, Member) Find(string kind, string date, string id)
    {
        Round r = null;
        if (date != "") Rounds.TryGetValue(kind + "/" + date, out r);
        else r = Rounds.Values.Where(x => x.Kind == kind && x.Members.Any(m => m.Id == id)).OrderBy(x => x.End).LastOrDefault();
        return (r, r?.Members.Find(m => m.Id == id));
    }

    public List<Member> GroupOf(Round r, Member m) => r.Members.Where(x => x.Group == m.Group).OrderByDescending(x => x.Stage).ToList();
    public List<Member> TeamOf(Round r, Team t) => r.Members.Where(x => x.Team == t).OrderByDescending(x => x.Stage).ToList();
    // Teams of the member's team group with their score (sum of the members' stages), best first.
    public List<(Team t, int score)> TeamsOf(Round r, Member m) =>
        r.Teams.Where(t => t.Group == m.Team.Group).Select(t => (t, r.Members.Where(x => x.Team == t).Sum(x => x.Stage))).OrderByDescending(p => p.Item2).ToList();

    // Reward by final rank as the game's tournament.csv has it: (dia, honor), none past its last rank, doubled when the tournament event (3) runs.
    public (int, int, int) Reward(int rank, bool team)
    {
        int[][] table = team ? new[] { new[] { 1, 800, 80 }, new[] { 2, 500, 50 }, new[] { 3, 300, 30 }, new[] { 10, 100, 10 } }
                             : new[] { new[] { 1, 1000, 100 }, new[] { 2, 700, 70 }, new[] { 3, 500, 50 }, new[] { 10, 300, 30 }, new[] { 100, 100, 10 } };
        int[] row = table.FirstOrDefault(x => rank >= 1 && rank <= x[0]) ?? new int[3];
        int mul = EventOn(3) ? 2 : 1;
        return (mul, row[1] * mul, row[2] * mul);
    }
}
