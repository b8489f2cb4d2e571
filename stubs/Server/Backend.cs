// Stand-in for the game's own backend server: users, coins, competitions, tables, scores and redeems (in memory).
using static GapleServer;

static class Backend
{
    class User { public int Id, Avatar, Coins, Points; public string FbId, DeviceId, Name, Username, Gender, Email, Address; }
    class Comp { public int Id, Mode, Fee, Prize; public string Name; public DateTime Start; }
    class Play { public int Id, CompId, UserId, Group, Slot, TableId, Seat, TMode = 2, Status, Grade, Score, IsRobot, GradedTable; }
    class Group { public int Id, CompId, FinalId; public Play[] Slots = new Play[16]; public int[] Tables = new int[4]; }
    class Table { public int Id, TSts = 1; public int[] Deck; public List<Play> Seats = new(); }
    record Item(int id, string redeem_name, int price_poin, string operator_name, int operatorid);

    static List<User> users;
    static List<(int User, string Device, int Type, int Coin, int Point, DateTime Time)> ledger;
    static List<Comp> comps;
    static List<Play> plays;
    static List<Group> groups;
    static Dictionary<int, Table> tables;
    static List<(int User, int Item, int LastPoint, string Msg)> redeems;
    static readonly Item[] items = { new(1, "Pulsa 10.000", 100, "Telkomsel", 1), new(2, "Pulsa 25.000", 250, "XL", 2), new(3, "Pulsa 50.000", 500, "Indosat", 3) };
    static readonly string[] compNames = { "Harian", "Mingguan", "Bulanan", "Event" };
    static readonly int[] compFees = { 10, 25, 50, 5 }, compPrizes = { 100, 300, 1000, 50 };

    public static void Reset()
    {
        users = new();
        ledger = new();
        comps = new();
        plays = new();
        groups = new();
        tables = new();
        redeems = new();
    }

    public static Answer Handle(string[] s, Dictionary<string, string> f)
    {
        string arg = s.Length > 1 ? s[1] : "";
        var now = DateTime.Now;
        var u = users.FirstOrDefault(x => x.Id == I(f, "user_id"));
        switch (s[0])
        {
            case "post_fb":
            {
                var known = users.FirstOrDefault(x => x.FbId == S(f, "fb_id"));
                if (known == null)
                {
                    if (S(f, "device_id") != "" && users.Any(x => x.DeviceId == S(f, "device_id"))) return Json(new { code = 0 });
                    known = new User { Id = users.Count + 1, FbId = S(f, "fb_id"), DeviceId = S(f, "device_id") };
                    users.Add(known);
                }
                known.Name = S(f, "name");
                known.Username = S(f, "username");
                known.Gender = S(f, "gender");
                known.Email = S(f, "email");
                known.Address = S(f, "address");
                return Json(new { code = 1 });
            }
            case "check_fb":
                return Json(new { user_id = users.FirstOrDefault(x => x.FbId == arg)?.Id ?? 0 });
            case "add_coin":
                if (u == null) return Json(new { code = 0 });
                ledger.Add((u.Id, S(f, "device_id"), I(f, "coin_type"), I(f, "coin_value"), I(f, "point_value"), now));
                u.Coins += I(f, "coin_value");
                u.Points += I(f, "point_value");
                return Json(new { code = 1 });
            case "server_info":
                return Json(new { servertime = Time(now) });
            case "upcoming_competition":
                EnsureComps(now);
                return Json(comps.Where(c => c.Mode == I(f, "tkom_tmode") && c.Start > now).OrderBy(c => c.Start).Select(c => CompItem(c, now)));
            case "competition_in_date":
                EnsureComps(now);
                var day = DateTime.TryParse(S(f, "date"), out var d) ? d.Date : now.Date;
                return Json(comps.Where(c => c.Mode == I(f, "tkom_tmode") && c.Start.Date == day).OrderBy(c => c.Start).Select(c => CompItem(c, now)));
            case "user_competition":
                return Json(comps.Where(c => plays.Any(p => p.CompId == c.Id && p.UserId.ToString() == arg)).OrderBy(c => c.Start).Select(c => CompItem(c, now)));
            case "register_competition":
            {
                var c = comps.FirstOrDefault(x => x.Id == I(f, "id_tkom"));
                if (c == null || now >= c.Start) return Json(new { code = 2, servertime = Time(now) });
                if (plays.Any(p => p.CompId == c.Id && p.UserId == I(f, "user_id"))) return Json(new { code = 0, servertime = Time(now) });
                plays.Add(new Play { Id = plays.Count + 1, CompId = c.Id, UserId = I(f, "user_id") });
                return Json(new { code = 1, servertime = Time(now) });
            }
            case "ready_to_play":
                return Ready(plays.FirstOrDefault(p => p.CompId == I(f, "id_tkom") && p.UserId == I(f, "user_id")), I(f, "id_tmode"));
            case "group_play_info":
            {
                var g = groups.FirstOrDefault(x => x.Id.ToString() == arg);
                if (g == null) return NotFound();
                return Json(g.Slots.Select(p => p == null
                    ? new { status = 0, grade = 0, user_id = 0, id_tmode = 2, fb_id = "", tableid = 0, t_sts = 0 }
                    : new { status = p.Status, grade = p.Grade, user_id = p.UserId, id_tmode = p.TMode,
                        fb_id = users.FirstOrDefault(x => x.Id == p.UserId)?.FbId ?? "", tableid = p.TableId, t_sts = tables[p.TableId].TSts }));
            }
            case "update_meja":
                if (!tables.TryGetValue(I(f, "meja_id"), out var t)) return NotFound();
                t.TSts = I(f, "sts");
                return Json(new { code = 1 });
            case "push_score":
            {
                var p = plays.FirstOrDefault(x => x.Id == I(f, "id_ply"));
                if (p == null) return NotFound();
                if (I(f, "grade") == 1 && plays.Any(q => q.UserId != p.UserId && q.TableId == p.TableId && q.GradedTable == p.TableId && q.Grade == 1))
                    return Json(new { code = 2 });
                p.Status = 2;
                p.Grade = I(f, "grade");
                p.Score = I(f, "score");
                p.IsRobot = I(f, "is_robot");
                p.GradedTable = p.TableId;
                return Json(new { code = 1 });
            }
            case "force_create_table_final":
            {
                var g = groups.FirstOrDefault(x => x.Id == I(f, "group_play") && x.CompId == I(f, "id_tkom"));
                if (g == null) return NotFound();
                if (g.FinalId == 0) CreateFinal(g);
                return Json(new { code = 1, tableid = g.FinalId });
            }
            case "avatar_update":
                if (u == null) return NotFound();
                u.Avatar = I(f, "avatar");
                return Json(new { code = 1 });
            case "redeem_list":
                return Json(items.Select(i => new { status = 1, image_path = "http://127.0.0.1:" + Port + "/graph/redeem" + i.id + "/picture?type=normal&height=200&width=200",
                    i.id, i.redeem_name, i.price_poin, type_prize_id = 1, i.operator_name, i.operatorid }));
            case "redeem_request":
            {
                var item = items.FirstOrDefault(i => i.id == I(f, "redeem_id"));
                if (u == null || item == null) return NotFound();
                u.Points -= item.price_poin;
                redeems.Add((u.Id, item.id, I(f, "last_point"), S(f, "red_msg")));
                return Json(new { code = 1 });
            }
        }
        return NotFound();
    }

    static void EnsureComps(DateTime now)
    {
        var start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes(1);
        if ((start - now).TotalSeconds < 20) start = start.AddMinutes(1);
        for (int m = 0; m < 4; m++)
            if (!comps.Any(c => c.Mode == m && c.Start == start))
                comps.Add(new Comp { Id = comps.Count + 1, Mode = m, Name = compNames[m] + " " + start.ToString("HH:mm"), Fee = compFees[m], Prize = compPrizes[m], Start = start });
    }

    static object CompItem(Comp c, DateTime now) => new { id_tkom = c.Id, tkom_tmode = c.Mode, tkom_name = c.Name, tkom_regprice = c.Fee, tkom_tprize = c.Prize, tkom_start = Time(c.Start), servertime = Time(now) };

    static Answer Ready(Play p, int tmode)
    {
        if (p == null) return NotFound();
        if (tmode == 1 && p.TMode == 2 && p.Status == 2 && p.Grade == 1)
        {
            var g = groups.First(x => x.Id == p.Group);
            if (g.FinalId == 0) CreateFinal(g);
            var t = tables[g.FinalId];
            if (!t.Seats.Contains(p) && t.Seats.Count < 4) t.Seats.Add(p);
            if (t.Seats.Contains(p))
            {
                p.TableId = t.Id;
                p.Seat = t.Seats.IndexOf(p);
                p.TMode = 1;
            }
        }
        else if (p.TableId == 0)
        {
            var g = groups.FirstOrDefault(x => x.CompId == p.CompId && x.FinalId == 0 && FreeTable(x) >= 0);
            if (g == null) groups.Add(g = new Group { Id = groups.Count + 1, CompId = p.CompId });
            int ti = FreeTable(g);
            if (g.Tables[ti] == 0) g.Tables[ti] = NewTable().Id;
            var t = tables[g.Tables[ti]];
            p.Group = g.Id;
            p.Seat = t.Seats.Count;
            p.Slot = 4 * ti + p.Seat;
            p.TableId = t.Id;
            p.Status = 1;
            t.Seats.Add(p);
            g.Slots[p.Slot] = p;
        }
        var deck = tables[p.TableId].Deck;
        return Json(new
        {
            playersts = new { group_play = p.Group, tableid = p.TableId, id_tmode = p.TMode, id_ply = p.Id },
            carduser = deck.Skip(7 * p.Seat).Take(7).Select(v => new { card_value = v })
        });
    }

    static int FreeTable(Group g)
    {
        for (int i = 0; i < 4; i++)
            if (g.Tables[i] == 0 || (tables[g.Tables[i]].TSts <= 1 && tables[g.Tables[i]].Seats.Count < 4)) return i;
        return -1;
    }

    static Table NewTable()
    {
        var t = new Table { Id = tables.Count + 1, Deck = Enumerable.Range(1, 28).ToArray() };
        Random.Shared.Shuffle(t.Deck);
        tables[t.Id] = t;
        return t;
    }

    static void CreateFinal(Group g)
    {
        var t = NewTable();
        t.Seats.AddRange(g.Slots.Where(p => p != null && p.Status == 2 && p.Grade == 1 && p.TMode == 2));
        g.FinalId = t.Id;
    }
}
