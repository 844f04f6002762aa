// Game server stand-in (not the real game server): the REST side on http://127.0.0.1:9097/ — version check,
// ticket history, results and the report data — answered from the same in-memory state as the SmartFox side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    static class Rest
    {
        public static void Run()
        {
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:9097/");
            try { http.Start(); }
            catch (Exception e) { Program.Log("REST cannot listen on 127.0.0.1:9097: " + e.Message); return; }
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        static void Serve(HttpListenerContext c)
        {
            try
            {
                Program.Log("<- GET " + c.Request.Url.PathAndQuery);
                string body;
                lock (Program.Gate) body = Answer(c.Request.Url.AbsolutePath.TrimEnd('/'), Query(c.Request.Url.Query));
                c.Response.StatusCode = body == null ? 404 : 200;
                body = body ?? "{\"error\":\"not found\"}";
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                c.Response.ContentType = "application/json; charset=utf-8";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
                Program.Log("-> " + c.Response.StatusCode + " " + (body.Length > 300 ? body.Substring(0, 300) + "... (" + body.Length + " chars)" : body));
            }
            catch (Exception e) { Program.Log("REST error: " + e.Message); }
        }

        /// <summary>Query pairs.</summary>
        static Dictionary<string, string> Query(string qs)
        {
            var q = new Dictionary<string, string>();
            foreach (string part in qs.TrimStart('?').Split('&'))
            {
                int i = part.IndexOf('=');
                if (i < 0) continue;
                q[Uri.UnescapeDataString(part.Substring(0, i))] = Uri.UnescapeDataString(part.Substring(i + 1));
            }
            return q;
        }

        static long Ms(Dictionary<string, string> q, string key, long def)
        {
            return q.TryGetValue(key, out string v) && long.TryParse(v, out long ms) ? ms : def;
        }

        static string Answer(string path, Dictionary<string, string> q)
        {
            long today = Server.LocalMs(DateTime.Today), from = Ms(q, "fromDate", today), to = Ms(q, "toDate", from);
            q.TryGetValue("username", out string name);
            User u = Server.Users.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            Room r = Server.Rooms.Find(x => x.Name == (q.TryGetValue("game", out string g) ? g : "TC1"));
            var w = new JsonWriter();
            switch (path)
            {
                case "/wheelsvc/gameHistoryREST/getversion":
                    w.WriteObjectStart();
                    w.WritePropertyName("P"); w.Write(Program.Env("CLIENT_VERSION", "1.0"));
                    w.WritePropertyName("D"); w.Write("");
                    w.WritePropertyName("M"); w.Write("");
                    w.WriteObjectEnd();
                    break;
                case "/gamehub/printerGameResultREST/index":
                    {
                        var list = Server.Tickets.Where(t => t.User == u && t.Room == r && Server.InDays(t.Time, from, to)).OrderByDescending(t => t.Id).ToList();
                        w.WriteObjectStart();
                        w.WritePropertyName("totalCount"); w.Write(list.Count);
                        w.WritePropertyName("data"); w.WriteArrayStart();
                        foreach (Ticket t in list.Skip((int)Ms(q, "offset", 0)).Take(200)) WriteTicket(w, t);
                        w.WriteArrayEnd();
                        w.WriteObjectEnd();
                        break;
                    }
                case "/gamehub/printerGameResultREST/listTodayGames":
                    w.WriteArrayStart();
                    if (r != null)
                        foreach (Draw d in Enumerable.Reverse(r.Draws).Where(d => Server.InDays(d.Time, from, to)))
                        {
                            w.WriteObjectStart();
                            w.WritePropertyName("spinTime"); w.Write(Server.Stamp(d.Time));
                            w.WritePropertyName("luckyNo"); w.Write(d.No);
                            w.WritePropertyName("bonusSpinVal"); w.Write(d.Psv);
                            w.WriteObjectEnd();
                        }
                    w.WriteArrayEnd();
                    break;
                case "/wheelsvc/gameHistoryREST/report":
                    // One row per game played by the user in the range: stakes, wins, and what the terminal kept.
                    w.WriteArrayStart();
                    foreach (var game in Server.Tickets.Where(t => t.User == u && !t.Cancelled && (!q.ContainsKey("game") || t.Room == r) && Server.InDays(t.Time, from, to))
                             .GroupBy(t => t.GameId).OrderByDescending(x => x.Key))
                    {
                        int played = game.Sum(t => t.Total), won = game.Sum(t => t.Win);
                        w.WriteObjectStart();
                        w.WritePropertyName("gameId"); w.Write(game.Key);
                        w.WritePropertyName("game"); w.Write(game.First().Room.Name);
                        w.WritePropertyName("played"); w.Write(played);
                        w.WritePropertyName("won"); w.Write(won);
                        w.WritePropertyName("endPoints"); w.Write(played - won);
                        // the pattern LastGameHistory.SetData parses
                        w.WritePropertyName("time"); w.Write(game.First().DrawTime.ToString("ddd MMM dd HH:mm:ss 'CEST' yyyy", Server.Inv));
                        w.WriteObjectEnd();
                    }
                    w.WriteArrayEnd();
                    break;
                default: return null;
            }
            return w.ToString();
        }

        static void WriteTicket(JsonWriter w, Ticket t)
        {
            w.WriteObjectStart();
            w.WritePropertyName("ticketId"); w.Write((int)t.Id);
            w.WritePropertyName("playedChips"); w.Write(t.Total);
            w.WritePropertyName("winChips"); w.Write(t.Win);
            w.WritePropertyName("claimed"); w.Write(t.Claimed);
            w.WritePropertyName("gameId"); w.Write(t.GameId);
            w.WritePropertyName("stokezPoints"); w.Write(0.0);
            w.WritePropertyName("luckyNo"); w.Write(t.Draw != null ? t.Draw.No : "");
            w.WritePropertyName("bonusSpinVal"); w.Write(t.Draw != null ? t.Draw.Psv : 1);
            w.WritePropertyName("spinTime"); w.Write(Server.Stamp(t.DrawTime));
            w.WritePropertyName("ticketTime"); w.Write(Server.Stamp(t.Time));
            w.WritePropertyName("cancelled"); w.Write(t.Cancelled);
            w.WritePropertyName("bonusSpin"); w.Write(t.Draw != null && t.Draw.Psv > 1);
            w.WritePropertyName("bets"); w.WriteArrayStart();
            foreach (var s in t.Seats)
            {
                w.WriteObjectStart();
                w.WritePropertyName("seatNo"); w.Write(s.Key);
                w.WritePropertyName("chips"); w.Write(s.Value);
                w.WritePropertyName("prize"); w.Write((double)(t.Cancelled ? 0 : t.SeatWin(s)));
                w.WriteObjectEnd();
            }
            w.WriteArrayEnd();
            w.WritePropertyName("groupBets"); w.WriteArrayStart(); w.WriteArrayEnd();
            w.WriteObjectEnd();
        }
    }
}
