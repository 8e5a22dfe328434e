// Stand-in for the game's web servers (http://game-server.example, http://games.example, http://shop.example): paths as the game calls them, JSON computed from the request, the stored state and the clock.
using System.Text.Json;
using System.Text.Json.Nodes;

// Request fields: query and form (x-www-form-urlencoded) together, plus the server's own base address.
public class Req
{
    public Dictionary<string, string> F = new Dictionary<string, string>();
    public string Base;
    public string this[string k] => F.TryGetValue(k, out string v) ? v : "";
    public bool Has(string k) => F.ContainsKey(k);
    public int Int(string k) => int.TryParse(this[k], out int v) ? v : 0;
    public string Id => this["user_id"];

    public static async Task<Req> Read(HttpContext c)
    {
        var r = new Req { Base = c.Request.Scheme + "://" + c.Request.Host };
        foreach (var q in c.Request.Query) r.F[q.Key] = q.Value.ToString();
        if (c.Request.HasFormContentType)
            foreach (var f in await c.Request.ReadFormAsync()) r.F[f.Key] = f.Value.ToString();
        return r;
    }
}

public static class GameServerApp
{
    public static void Main(string[] args) => Build(args).Run();

    // Builds the server (tests call this with --urls http://127.0.0.1:0 and their own State, then StartAsync).
    public static WebApplication Build(string[] args, State st = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        st ??= new State(Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0", Environment.GetEnvironmentVariable("BLOCKED_USERS") ?? "");

        void Map(string path, Func<Req, object> f, params string[] methods) =>
            app.MapMethods(path, methods.Length > 0 ? methods : new[] { "GET", "POST" }, async (HttpContext c) =>
            {
                Req r = await Req.Read(c);
                object o;
                lock (st) o = f(r);
                return o as IResult ?? Results.Text(JsonSerializer.Serialize(o), "application/json");
            });

        // games.example
        Map("/version/game_version.php", r => new { version = st.VersionNumber });
        Map("/app_link.php", r => new { link = r.Base + "/store/" + r["platform"] });

        // game-server.example: clock, account, daily data, posts, events
        Map("/time/get_server_time.php", r => new { res = 1, time = st.Now });
        Map("/check_bugs.php", r => new { flag = st.Blocked.Contains(r.Id) ? 1 : 0 });
        Map("/idle_data/register_user.php", r =>
        {
            User u = st.User(r.Id);
            u.Version = r["version"]; u.Nation = r["nation"];
            return new { res = 1 };
        });
        Map("/idle_data/update_user_stat.php", r =>
        {
            User u = st.User(r.Id);
            u.Stage = r.Int("stage"); u.Dia = r.Int("dia"); u.Honor = r.Int("honor"); u.Rebirth = r.Int("rebirth"); u.PlayTime = r["playtime"];
            return new { res = 1 };
        });
        Map("/post/get_user_post.php", r => new { post_list = st.User(r.Id).Posts });
        Map("/in_game/daily/get_daily_data.php", r =>
        {
            User u = st.User(r.Id);
            var (hp, hr) = st.Pack(u, "month1", false);
            var (dp, dr) = st.Pack(u, "month2", false);
            return new { res = u.DailyDay == st.Day ? 1 : 0, purchased_dia = dp, purchased_honor = hp, remain_dia_day = dr, remain_honor_day = hr };
        });
        Map("/in_game/daily/set_daily_data.php", r =>
        {
            User u = st.User(r.Id);
            u.DailyDay = st.Day;
            var (hp, hr) = st.Pack(u, "month1", true);
            var (dp, dr) = st.Pack(u, "month2", true);
            return new { res = 1, purchased_dia = dp, purchased_honor = hp, remained_dia_date = dr, remained_honor_date = hr };
        });
        Map("/OperationEvent/get_event_list.php", r => new { list = st.Events.Where(e => e.start_time <= st.Now && st.Now < e.end_time) });

        // game-server.example: tournaments (personal: groups of 50 by join order; team: one team a nation, groups of 10 teams)
        object Join(Req r, string kind)
        {
            if (st.Blocked.Contains(r.Id)) return new { res = -1 };
            Round rd = st.Current(kind);
            Member m = rd.Members.Find(x => x.Id == r.Id);
            if (m != null && m.Exited) return new { res = 0 };   // one entry a round
            if (m == null)
            {
                m = new Member { Id = r.Id, Nation = r["nation"], Saved = r["user_data"] };
                if (kind == "team")
                {
                    m.Team = rd.Teams.Find(t => t.Nation == m.Nation);
                    if (m.Team == null)
                    {
                        string[] p = m.Nation.Split('_');
                        rd.Teams.Add(m.Team = new Team { Idx = rd.Teams.Count + 1, Group = rd.Teams.Count / 10 + 1, Nation = m.Nation, Continent = p[0], NameIdx = p.Length > 1 && int.TryParse(p[1], out int n) ? n : 0 });
                    }
                    m.Group = m.Team.Group;
                }
                else m.Group = rd.Members.Count / 50 + 1;
                rd.Members.Add(m);
            }
            return new { res = 1, remain_time = rd.End, join_date = rd.Date };
        }
        object Exit(Req r, string kind)
        {
            var (rd, m) = st.Find(kind, "", r.Id);
            if (m == null || st.Blocked.Contains(r.Id)) return new { res = -1 };
            m.Exited = true;
            JsonObject o = (m.Saved != "" ? JsonNode.Parse(m.Saved) as JsonObject : null) ?? new JsonObject();   // stage, klv..dlv, gold as sent at join
            o["res"] = 1;
            return o;
        }
        // Finds the caller in the round named by join_date and keeps the stage it reports while in play.
        Member Me(Req r, string kind, out Round rd)
        {
            Member m;
            (rd, m) = st.Find(kind, r["join_date"], r.Id);
            if (m == null || st.Blocked.Contains(r.Id)) return null;
            if (r.Has("stage") && !m.Exited && !m.Claimed) m.Stage = r.Int("stage");
            return m;
        }
        List<object> UserRows(List<Member> g) => g.Select((x, i) => (object)new { user_id = x.Id, nation = x.Nation, rank = i + 1, stage = x.Stage, alias = x.Id, team = x.Group }).ToList();
        List<object> TeamRows(Round rd, Member m) => st.TeamsOf(rd, m).Select((p, i) => (object)new { idx = p.t.Idx, rank = i + 1, team_continent = p.t.Group, team_name = p.t.Continent, name_idx = p.t.NameIdx, stage = p.score, my_team = p.t == m.Team ? 1 : 0 }).ToList();
        int TeamRank(Round rd, Member m) => st.TeamsOf(rd, m).FindIndex(p => p.t == m.Team) + 1;

        Map("/dungeon/personal_tournament/join_tournament.php", r => Join(r, "personal"));
        Map("/dungeon/team/join_tournament.php", r => Join(r, "team"));
        Map("/dungeon/personal_tournament/exit_tournament.php", r => Exit(r, "personal"));
        Map("/dungeon/team/exit_tournament.php", r => Exit(r, "team"));
        Map("/dungeon/personal_tournament/rank_tournament.php", r =>
        {
            Member m = Me(r, "personal", out Round rd);
            if (m == null) return new { res = -1 };
            List<Member> g = st.GroupOf(rd, m);
            List<object> rows = UserRows(g);
            int i = g.IndexOf(m);
            var o = new Dictionary<string, object> { ["res"] = 1, ["rank_list"] = rows, ["rank_me"] = rows[i] };
            if (i > 0) o["rank_before"] = rows[i - 1];
            if (i + 1 < rows.Count) o["rank_next"] = rows[i + 1];
            return o;
        });
        Map("/dungeon/team/rank/rank_tournament.php", r =>
        {
            Member m = Me(r, "team", out Round rd);
            if (m == null) return new { res = -1 };
            List<object> rows = TeamRows(rd, m);
            return new { res = 1, rank_list = rows, rank_me = rows[TeamRank(rd, m) - 1] };
        });
        Map("/dungeon/team/rank/rank_tournament_group.php", r =>
        {
            Member m = Me(r, "team", out Round rd);
            Team t = rd?.Teams.Find(x => x.Idx == r.Int("selected_team"));
            if (m == null || t == null) return new { res = -1 };
            var rows = st.TeamOf(rd, t).Select((x, i) => new { mine = x == m ? 1 : 0, rank = i + 1, team_continent = t.Group, team_name = t.Continent, name_idx = t.NameIdx, user_id = x.Id, nation = x.Nation, stage = x.Stage });
            return new { res = 1, rank_list = rows };
        });
        Map("/dungeon/personal_tournament/result/result_tournament.php", r =>
        {
            Member m = Me(r, "personal", out Round rd);
            if (m == null) return new { res = -1 };
            if (st.Now < rd.End) return new { res = 0 };
            List<Member> g = st.GroupOf(rd, m);
            return new { res = 1, rank_list = UserRows(g), my_team = m.Group, my_rank = g.IndexOf(m) + 1, my_id = m.Id, my_stage = m.Stage, multiple = st.Reward(1, false).Item1 };
        });
        Map("/dungeon/team/result/result_tournament.php", r =>
        {
            Member m = Me(r, "team", out Round rd);
            if (m == null) return new { res = -1 };
            if (st.Now < rd.End) return new { res = 0 };
            List<object> rows = TeamRows(rd, m);
            return new { res = 1, rank_list = rows, rank_me = rows[TeamRank(rd, m) - 1], user_idx = m.Id, user_rank = st.TeamOf(rd, m.Team).IndexOf(m) + 1, user_stage = m.Stage, multiple = st.Reward(1, true).Item1 };
        });
        object Receive(Req r, string kind)
        {
            var (rd, m) = st.Find(kind, r["join_date"], r.Id);
            if (m == null || st.Blocked.Contains(r.Id)) return new { res = -1 };
            if (st.Now < rd.End || m.Claimed) return new { res = 0 };
            m.Claimed = true;
            var (mul, dia, honor) = kind == "team" ? st.Reward(TeamRank(rd, m), true) : st.Reward(st.GroupOf(rd, m).IndexOf(m) + 1, false);
            return new { res = 1, multiple = mul, cnt_dia = dia, cnt_honor = honor };
        }
        Map("/dungeon/personal_tournament/result/receive_reward.php", r => Receive(r, "personal"));
        Map("/dungeon/team/result/receive_reward.php", r => Receive(r, "team"));

        // shop.example: never paid here; only a credit a test adds to the state is listed and verifies, once.
        Map("/payment/request_purchase.php", r => new { url = r.Base + "/checkout?user=" + Uri.EscapeDataString(r["uid"]) + "&product=" + Uri.EscapeDataString(r["ag_external_id"]) });
        Map("/payment/receive_credit.php", r => new { goods_list = st.Credits.Where(c => c.User == r["uid"] && !c.Used).Select(c => new { goods_id = c.Product, unique_ref = c.Ref }) });
        Map("/receipt_cloud_new.php", r =>
        {
            Credit c = st.Credits.Find(x => !x.Used && x.Ref == r["transactionID"] && x.User == r["id"] && x.Product == r["item"]);
            if (c == null) return Results.Text("{\"res\":0}", "application/json", null, 400);
            c.Used = true;
            if (c.Product == "month1" || c.Product == "month2") st.User(c.User).Packs[c.Product] = st.Day;
            return new { res = 1 };
        });

        // Admin calls for tests and tries.
        Map("/admin/clock", r => { st.Offset += r.Int("add_seconds"); return new { time = st.Now }; }, "POST");
        Map("/admin/block", r => { st.Blocked.Add(r["user"]); return new { blocked = st.Blocked }; }, "POST");
        Map("/admin/post", r =>
        {
            User u = st.User(r["user"]);
            u.Posts.Add(new Post(u.Posts.Count + 1, "N"));
            return new { post_idx = u.Posts.Count };
        }, "POST");
        return app;
    }
}
