// Game server stand-in (not the real game server): users from users.json, the rooms TC1 and DC1 with their
// round clock and draws, tickets, claims, cancels, auto-claim and password change, answering each wire
// request with the keys and SFS types of ../shared/notes/protocol.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LitJson;
using Sfs2X.Entities.Data;

namespace GameServer
{
    class User { public int Id; public string Name, Password; public long Balance; public string[] Games; public bool AutoClaim; }

    class Draw { public int GameId, Psv; public string No; public DateTime Time; }

    class Ticket
    {
        public long Id; public User User; public Room Room; public int GameId, Total, Win;
        public DateTime Time, DrawTime; public bool Cancelled, Claimed; public Draw Draw;
        public readonly List<KeyValuePair<string, int>> Seats = new List<KeyValuePair<string, int>>();
        /// <summary>A seat wins when the winning number ends with it (single = last digit, double = last two, triple = all).</summary>
        public int SeatWin(KeyValuePair<string, int> s) { return Draw != null && Draw.No.EndsWith(s.Key, StringComparison.Ordinal) ? s.Value * Room.Prize(s.Key.Length) * Draw.Psv : 0; }
    }

    class Room
    {
        public int Id, Digits, GameId, SpinNo, Psv = 1; public string Name; public Random Rng;
        public DateTime DrawAt, ResetAt; public bool StopSent, Gap;
        public readonly List<Draw> Draws = new List<Draw>();
        public readonly List<Session> Members = new List<Session>();
        public int Prize(int section) { return section == 1 ? 9 : section == 2 ? 90 : 900; }
        public int Limit(int section) { return section == 1 ? 5000 : section == 2 ? 2000 : 500; }
        public bool Open { get { return DateTime.Now < DrawAt.AddSeconds(-3); } }
    }

    static class Server
    {
        public static readonly int RoundSeconds = int.Parse(Program.Env("GAME_ROUND_SECONDS", "30"));
        static readonly double powerChance = double.Parse(Program.Env("GAME_POWER_SPIN", "0"), CultureInfo.InvariantCulture);
        public static readonly List<User> Users = new List<User>();
        public static readonly List<Room> Rooms = new List<Room>();
        public static readonly List<Ticket> Tickets = new List<Ticket>();
        static int lastGameId = 10000;
        static long lastTicketId = 100000;
        public static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Init(string usersFile)
        {
            JsonData list = JsonMapper.ToObject(File.ReadAllText(usersFile));
            for (int i = 0; i < list.Count; i++)
            {
                JsonData u = list[i], g = u["games"];
                Users.Add(new User { Id = i + 1, Name = (string)u["name"], Password = (string)u["password"],
                    Balance = long.Parse(u["balance"].ToString()), Games = Enumerable.Range(0, g.Count).Select(j => (string)g[j]).ToArray() });
            }
            string seed = Program.Env("GAME_SEED", null);
            string[] names = { "TC1", "DC1" };
            for (int i = 0; i < names.Length; i++)
            {
                var r = new Room { Id = i + 1, Name = names[i], Digits = i == 0 ? 3 : 2, Rng = seed == null ? new Random() : new Random(int.Parse(seed) + i) };
                NewRound(r, DateTime.Now);
                Rooms.Add(r);
            }
        }

        // ---- times as the client shows or sends them ----
        public static string Clock(DateTime t) { return t.ToString("HH:mm:ss", Inv); }
        public static string Stamp(DateTime t) { return t.ToString("dd-MM-yyyy HH:mm:ss", Inv); }
        /// <summary>Local time on the client's date scale: ms since 1970 with the local clock read as if UTC.</summary>
        public static long LocalMs(DateTime t) { return (long)(t - Epoch).TotalMilliseconds; }
        public static bool InDays(DateTime t, long fromMs, long toMs) { long ms = LocalMs(t); return ms >= fromMs && ms < toMs + 86400000L; }

        // ---- round clock ----
        static void NewRound(Room r, DateTime start)
        {
            r.GameId = ++lastGameId;
            r.SpinNo++;
            r.Psv = powerChance > 0 && r.Rng.NextDouble() < powerChance ? 2 : 1;
            r.DrawAt = start.AddSeconds(RoundSeconds);
            r.StopSent = false;
        }

        public static void RunClock()
        {
            while (true)
            {
                Thread.Sleep(100);
                lock (Program.Gate)
                    foreach (Room r in Rooms)
                    {
                        DateTime now = DateTime.Now;
                        if (r.Gap && now >= r.ResetAt) { r.Gap = false; ToRoom(r, s => ExtMsg("reset", ResetData(r))); }
                        if (!r.StopSent && now >= r.DrawAt.AddSeconds(-3)) { r.StopSent = true; ToRoom(r, s => ExtMsg("stop_betting", Obj())); }
                        if (now >= r.DrawAt) DoDraw(r);
                    }
            }
        }

        static void ToRoom(Room r, Func<Session, ISFSObject> make) { foreach (Session s in r.Members.ToArray()) s.Send(make(s)); }

        /// <summary>Draws the winning number, settles the round's tickets (paying at once under auto-claim),
        /// sends `lucky`, and opens the next game, whose `reset` goes out 10 s later.</summary>
        static void DoDraw(Room r)
        {
            var d = new Draw { GameId = r.GameId, Psv = r.Psv, Time = r.DrawAt, No = r.Rng.Next((int)Math.Pow(10, r.Digits)).ToString("D" + r.Digits) };
            r.Draws.Add(d);
            Program.Log("draw " + r.Name + " game " + d.GameId + ": " + d.No + " psv " + d.Psv);
            foreach (Ticket t in Tickets.Where(t => t.Room == r && t.GameId == d.GameId))
            {
                t.Draw = d;
                if (t.Cancelled) continue;
                t.Win = t.Seats.Sum(s => t.SeatWin(s));
                if (t.Win > 0 && t.User.AutoClaim) { t.Claimed = true; t.User.Balance += t.Win; }
            }
            ToRoom(r, s => ExtMsg("lucky", Lucky(r, d, s.User)));
            r.Gap = true;
            r.ResetAt = d.Time.AddSeconds(10);
            NewRound(r, r.ResetAt);
        }

        // ---- payloads ----
        static ISFSObject Obj() { return SFSObject.NewInstance(); }
        static ISFSObject Msg(string t) { ISFSObject o = Obj(); o.PutUtfString("t", t); return o; }
        static ISFSObject ExtMsg(string cmd, ISFSObject p) { ISFSObject o = Msg("ext"); o.PutUtfString("cmd", cmd); o.PutSFSObject("p", p); return o; }
        static ISFSObject RoomObj(Room r) { ISFSObject o = Obj(); o.PutInt("id", r.Id); o.PutUtfString("name", r.Name); o.PutUtfString("group", r.Name); return o; }
        static ISFSObject UserObj(User u) { ISFSObject o = Obj(); o.PutInt("id", u.Id); o.PutUtfString("name", u.Name); return o; }
        static int Sec(Room r) { return Math.Max(0, (int)Math.Ceiling((r.DrawAt - DateTime.Now).TotalSeconds)); }
        static int InPlay(Room r, User u) { return Tickets.Where(t => t.User == u && t.Room == r && t.GameId == r.GameId && !t.Cancelled).Sum(t => t.Total); }

        static string Rules(Room r)
        {
            return string.Join(", ", Enumerable.Range(1, r.Digits).Select(n => (n == 1 ? "single" : n == 2 ? "double" : "triple") + " 1:" + r.Prize(n)));
        }

        static ISFSArray History(Room r)
        {
            ISFSArray a = SFSArray.NewInstance();
            foreach (Draw d in Enumerable.Reverse(r.Draws).Take(6))
            {
                ISFSObject o = Obj(); o.PutText("lucky_no", d.No); o.PutInt("bonus", d.Psv); o.PutText("time", Clock(d.Time));
                a.AddSFSObject(o);
            }
            return a;
        }

        static void PutRound(ISFSObject p, Room r)
        {
            p.PutInt("sec", Sec(r)); p.PutInt("spin_no", r.SpinNo); p.PutLong("game_id", r.GameId); p.PutText("next_spin", Clock(r.DrawAt));
            p.PutText("rules", Rules(r));
            p.PutInt("single_bet_limit", r.Limit(1)); p.PutInt("double_bet_limit", r.Limit(2)); p.PutInt("triple_bet_limit", r.Limit(3));
        }

        static ISFSObject ResetData(Room r) { ISFSObject p = Obj(); PutRound(p, r); return p; }

        static ISFSObject InitData(Room r, User u)
        {
            ISFSObject p = Obj();
            PutRound(p, r);
            p.PutInt("id", u.Id); p.PutInt("balance", (int)u.Balance); p.PutInt("inPlay", InPlay(r, u));
            p.PutSFSArray("result", History(r));
            p.PutBool("power_spin_mode", r.Psv > 1); p.PutInt("power_spin_value", r.Psv);
            ISFSArray prizes = SFSArray.NewInstance();
            for (int n = 1; n <= r.Digits; n++) { ISFSObject o = Obj(); o.PutInt("prize", r.Prize(n)); o.PutInt("section", n); prizes.AddSFSObject(o); }
            p.PutSFSArray("prize_chips", prizes);
            p.PutBool("started", true); p.PutBool("auto_claim", u.AutoClaim);
            return p;
        }

        static ISFSObject Lucky(Room r, Draw d, User u)
        {
            ISFSObject p = Obj();
            p.PutInt("psv", d.Psv); p.PutText("tc", d.No); p.PutInt("gid", d.GameId); p.PutSFSArray("lucky_nos", History(r));
            var won = new int[4];
            foreach (Ticket t in Tickets.Where(t => t.User == u && t.Room == r && t.GameId == d.GameId && !t.Cancelled))
                foreach (var s in t.Seats) won[s.Key.Length] += t.SeatWin(s);
            if (won.Sum() > 0)
            {
                p.PutInt("win", won.Sum());
                p.PutInt("single_bet_won", won[1]); p.PutInt("double_bet_won", won[2]); p.PutInt("triple_bet_won", won[3]);
                p.PutInt("balance", (int)u.Balance);
            }
            return p;
        }

        // ---- requests ----
        public static void Handle(Session s, ISFSObject m)
        {
            try
            {
                switch (m.GetUtfString("t"))
                {
                    case "login": Login(s, m); break;
                    case "logout": Leave(s, false); s.User = null; s.Send(Msg("logout")); break;
                    case "join": Join(s, m.GetUtfString("room")); break;
                    case "leave": Leave(s, true); break;
                    case "ping": s.Send(Msg("pong")); break;
                    case "ext":
                        if (s.User == null) Program.Log("ext before login ignored");
                        else Ext(s, m.GetUtfString("cmd"), m.GetSFSObject("p") ?? Obj());
                        break;
                    default: Program.Log("unknown message ignored"); break;
                }
            }
            catch (Exception e) { Program.Log("bad request from #" + s.Id + ": " + e.GetType().Name + " " + e.Message); }
        }

        public static void Drop(Session s) { Leave(s, false); }

        static void Login(Session s, ISFSObject m)
        {
            string name = m.GetUtfString("user"), pass = m.GetUtfString("pass"), zone = m.GetUtfString("zone");
            User u = Users.Find(x => x.Name == name);
            string err = null; int code = 0;
            if (!string.IsNullOrEmpty(zone) && zone != "GameZone") { err = "Zone unknown: " + zone; code = 1; }
            else if (u == null) { err = "Unknown user: " + name; code = 2; }
            else if (u.Password != pass) { err = "Wrong password"; code = 3; }
            else if (s.User != null) { err = "Already logged in"; code = 6; }
            ISFSObject o = Msg("login");
            o.PutBool("ok", err == null);
            if (err != null) { o.PutUtfString("error", err); o.PutInt("code", code); s.Send(o); return; }
            s.User = u;
            o.PutInt("id", u.Id); o.PutUtfString("name", u.Name);
            ISFSObject data = Obj(); ISFSArray games = SFSArray.NewInstance();
            foreach (string g in u.Games) games.AddUtfString(g);
            data.PutSFSArray("games", games);
            data.PutInt("balance", (int)u.Balance);
            o.PutSFSObject("data", data);
            s.Send(o);
        }

        static void Join(Session s, string name)
        {
            Room r = Rooms.Find(x => x.Name == name);
            if (s.User == null || r == null)
            {
                ISFSObject e = Msg("join"); e.PutBool("ok", false);
                e.PutUtfString("error", s.User == null ? "Not logged in" : "Room not found: " + name); e.PutInt("code", s.User == null ? 20 : 19);
                s.Send(e); return;
            }
            if (!s.User.Games.Contains(r.Name)) { ISFSObject p = Obj(); p.PutLong("error_code", 1); s.Send(ExtMsg("join_room", p)); return; }
            if (s.Room != null) s.Room.Members.Remove(s);
            s.Room = r; r.Members.Add(s);
            ISFSObject o = Msg("join"); o.PutBool("ok", true); o.PutSFSObject("room", RoomObj(r));
            ISFSArray users = SFSArray.NewInstance();
            foreach (User u in r.Members.Select(x => x.User).Distinct()) users.AddSFSObject(UserObj(u));
            o.PutSFSArray("users", users);
            s.Send(o);
        }

        static void Leave(Session s, bool tell)
        {
            Room r = s.Room;
            if (r == null) return;
            r.Members.Remove(s); s.Room = null;
            if (tell && s.User != null) { ISFSObject o = Msg("exit"); o.PutSFSObject("room", RoomObj(r)); o.PutSFSObject("user", UserObj(s.User)); s.Send(o); }
        }

        static void Ext(Session s, string cmd, ISFSObject p)
        {
            User u = s.User;
            ISFSObject a = Obj();
            switch (cmd)
            {
                case "PRINTER_SPAWN_ME":
                    if (s.Room != null) s.Send(ExtMsg("init", InitData(s.Room, u))); else Program.Log("spawn outside a room ignored");
                    break;
                case "PRINTER_BET": Bet(s, p); break;
                case "PRINTER_CLAIM_TICKET":
                    {
                        long id = p.GetLong("ticket_id");
                        Ticket t = Tickets.Find(x => x.Id == id && x.User == u && x.Draw != null && x.Win > 0 && !x.Claimed && !x.Cancelled);
                        if (t != null) { t.Claimed = true; u.Balance += t.Win; }
                        a.PutLong("ticket_id", t != null ? id : 0); a.PutLong("balance", u.Balance);
                        s.Send(ExtMsg("claim_ticket", a));
                        break;
                    }
                case "PRINTER_CLAIM_TODAY_TICKETS":
                    {
                        long from = p.GetLong("from_date"), to = p.GetLong("to_date");
                        foreach (Ticket t in Tickets.Where(x => x.User == u && (s.Room == null || x.Room == s.Room) && x.Draw != null && x.Win > 0
                                 && !x.Claimed && !x.Cancelled && InDays(x.Time, from, to)))
                        { t.Claimed = true; u.Balance += t.Win; }
                        a.PutLong("balance", u.Balance);
                        s.Send(ExtMsg("claim_today_tickets", a));
                        break;
                    }
                case "PRINTER_AUTO_CLAIM":
                    u.AutoClaim = p.GetBool("auto_claim");
                    a.PutBool("auto_claim", u.AutoClaim);
                    s.Send(ExtMsg("auto_claim", a));
                    break;
                case "PRINTER_DELETE":
                    {
                        long id = p.GetLong("ticket_id");
                        Ticket t = Tickets.Find(x => x.Id == id && x.User == u && !x.Cancelled && x.Draw == null && x.GameId == x.Room.GameId && x.Room.Open);
                        if (t != null) { t.Cancelled = true; u.Balance += t.Total; }
                        a.PutLong("ticket_id", t != null ? id : 0); a.PutLong("balance", u.Balance);
                        s.Send(ExtMsg("delete", a));
                        break;
                    }
                case "close_game": Leave(s, true); break;
                case "never_expire_session": break;
                case "change_password":
                    {
                        string old = p.GetUtfString("old_password"), neu = p.GetUtfString("new_password");
                        bool ok = old == u.Password && !string.IsNullOrEmpty(neu);
                        if (ok) u.Password = neu;
                        s.Send(ExtMsg(ok ? "password_change_success" : "password_change_invalid", a));
                        break;
                    }
                default: Program.Log("unknown ext '" + cmd + "' ignored"); break;
            }
        }

        /// <summary>One ticket: seats of 1..digits figures with positive stakes within the seat limits, betting open,
        /// balance covering the total; else `bet_not_saved`.</summary>
        static void Bet(Session s, ISFSObject p)
        {
            Room r = s.Room; User u = s.User;
            var seats = new SortedDictionary<string, int>(Comparer<string>.Create((x, y) => x.Length != y.Length ? x.Length - y.Length : string.CompareOrdinal(x, y)));
            bool valid = r != null && r.Open;
            ISFSArray bets = p.GetSFSArray("bets");
            if (valid && bets != null)
                foreach (ISFSObject b in (IEnumerable)bets)
                {
                    string seat = b.GetText("seat"); int chips = b.GetInt("bet");
                    if (seat == null || seat.Length < 1 || seat.Length > r.Digits || !seat.All(char.IsDigit) || chips <= 0) { valid = false; break; }
                    seats[seat] = seats.TryGetValue(seat, out int had) ? had + chips : chips;
                }
            long total = seats.Values.Sum(x => (long)x);
            if (!valid || total == 0 || total > u.Balance || seats.Any(x => x.Value > r.Limit(x.Key.Length)))
            {
                ISFSObject n = Obj(); n.PutInt("balance", (int)u.Balance);
                s.Send(ExtMsg("bet_not_saved", n)); return;
            }
            u.Balance -= total;
            var t = new Ticket { Id = ++lastTicketId, User = u, Room = r, GameId = r.GameId, Total = (int)total, Time = DateTime.Now, DrawTime = r.DrawAt };
            t.Seats.AddRange(seats);
            Tickets.Add(t);
            ISFSObject bet = Obj(); bet.PutInt("balance", (int)u.Balance); bet.PutInt("inplay", InPlay(r, u));
            s.Send(ExtMsg("bet", bet));
            ISFSObject data = Obj(); ISFSArray list = SFSArray.NewInstance();
            data.PutInt("game_id", t.GameId); data.PutLong("ticket_id", t.Id); data.PutText("next_spin", Clock(t.DrawTime)); data.PutText("ticket_time", Stamp(t.Time));
            foreach (var x in t.Seats) { ISFSObject o = Obj(); o.PutText("seat", x.Key); o.PutFloat("chips", x.Value); list.AddSFSObject(o); }
            data.PutSFSArray("seats", list);
            ISFSObject saved = Obj(); saved.PutSFSObject("bet_data", data); saved.PutLong("ticket_id", t.Id); saved.PutText("next_spin", Clock(t.DrawTime));
            s.Send(ExtMsg("bet_saved", saved));
        }
    }
}
