// Stand-in for the Google Play Games real-time room service (the relay behind the RealTime stand-in).
using static GapleServer;

/// <summary>
/// Any signed-in player sees every waiting invitation room they are not in, unlike Play Games,
/// which delivers an invitation only to the players who were invited.
/// </summary>
static class Relay
{
    class Room
    {
        public int Id, Size, Seq;
        public bool Quick;
        public string Variant, Inviter, State = "waiting";
        public List<(string Me, string Name)> Members = new();
        public List<(int Seq, string Type, string From, string Data)> Events = new();
        public bool Has(string me) => Members.Any(m => m.Me == me);
    }

    static List<Room> rooms;
    static HashSet<string> signedIn;

    public static void Reset()
    {
        rooms = new List<Room>();
        signedIn = new HashSet<string>();
    }

    public static Answer Handle(string op, Dictionary<string, string> f)
    {
        string me = S(f, "me"), name = S(f, "name");
        var ok = Json(new { ok = 1 });
        Room r = rooms.FirstOrDefault(x => x.Id == I(f, "room"));
        switch (op)
        {
            case "signin":
                signedIn.Add(me);
                return ok;
            case "quick":
                r = rooms.FirstOrDefault(x => x.Quick && x.State == "waiting" && x.Variant == S(f, "variant") && x.Size == I(f, "size")) ?? New(true, f);
                return Join(r, me, name);
            case "invite":
                // The invitation screen's auto-pick slots: a waiting invitation room of the same size is joined.
                r = rooms.FirstOrDefault(x => !x.Quick && x.State == "waiting" && x.Size == I(f, "size") && !x.Has(me)) ?? New(false, f);
                return Join(r, me, name);
            case "invitations":
                return Json(rooms.Where(x => signedIn.Contains(me) && !x.Quick && x.State == "waiting" && !x.Has(me))
                    .Select(x => new { room = x.Id, inviter = x.Inviter }));
            case "accept":
                if (I(f, "room") == 0) r = rooms.FirstOrDefault(x => !x.Quick && x.State == "waiting" && !x.Has(me));
                if (r == null || (r.State != "waiting" && !r.Has(me))) return Json(new { room = 0 });
                return Join(r, me, name);
            case "send":
                if (r != null && r.Has(me)) r.Events.Add((++r.Seq, "msg", "p_" + me, S(f, "data")));
                return ok;
            case "leave":
                if (r != null && r.Has(me))
                {
                    r.Members.RemoveAll(m => m.Me == me);
                    r.Events.Add((++r.Seq, "left", "p_" + me, ""));
                    if (r.Members.Count == 0) r.State = "closed";
                }
                return ok;
            case "poll":
                return Json(new
                {
                    state = r == null ? "closed" : r.State,
                    participants = (r == null ? new List<(string Me, string Name)>() : r.Members)
                        .OrderBy(m => "p_" + m.Me, StringComparer.Ordinal).Select(m => new { id = "p_" + m.Me, name = m.Name }),
                    events = (r == null ? new List<(int Seq, string Type, string From, string Data)>() : r.Events)
                        .Where(e => e.Seq > I(f, "since") && e.From != "p_" + me).Select(e => new { seq = e.Seq, type = e.Type, from = e.From, data = e.Data })
                });
        }
        return NotFound();
    }

    static Room New(bool quick, Dictionary<string, string> f)
    {
        var r = new Room { Id = rooms.Count + 1, Quick = quick, Size = I(f, "size"), Variant = S(f, "variant"), Inviter = S(f, "name") };
        rooms.Add(r);
        return r;
    }

    static Answer Join(Room r, string me, string name)
    {
        if (!r.Has(me)) r.Members.Add((me, name));
        if (r.State == "waiting" && r.Members.Count >= r.Size) r.State = "connected";
        return Json(new { room = r.Id });
    }
}
