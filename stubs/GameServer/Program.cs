// Game server stand-in (not the real game server): a console program on 127.0.0.1 that speaks the wire of
// the Sfs2X replacement (port 9933, env GAME_SERVER_PORT) and the REST side (port 9097), computing every
// answer from the requests it gets. Settings (env): GAME_ROUND_SECONDS (30), GAME_SEED, GAME_POWER_SPIN
// (chance 0..1 of a power spin per round, 0), CLIENT_VERSION ("1.0"). State lives in memory for the run.
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    static class Program
    {
        public static readonly object Gate = new object();
        static readonly object logLock = new object();

        public static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? def : v;
        }

        static void Main(string[] args)
        {
            int port = int.Parse(Env("GAME_SERVER_PORT", "9933"));
            Server.Init(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json"));
            new Thread(Server.RunClock) { IsBackground = true }.Start();
            new Thread(Rest.Run) { IsBackground = true }.Start();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Log("game server stand-in: SmartFox side on 127.0.0.1:" + port + ", REST on 127.0.0.1:9097, round " + Server.RoundSeconds + " s");
            while (true)
            {
                var session = new Session(listener.AcceptTcpClient());
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        public static void Log(string line)
        {
            lock (logLock) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        /// <summary>One-line dump of a message for the log; types are found by trying the typed getters.</summary>
        public static string Dump(ISFSObject o)
        {
            var sb = new StringBuilder("{");
            foreach (string k in o.GetKeys()) sb.Append(sb.Length > 1 ? ", " : "").Append(k).Append(':').Append(Val(o, k));
            return sb.Append('}').ToString();
        }

        static string Val(ISFSObject o, string k)
        {
            Func<string>[] tries = {
                () => "\"" + o.GetUtfString(k) + "\"", () => "\"" + o.GetText(k) + "\"", () => o.GetInt(k).ToString(),
                () => o.GetLong(k) + "L", () => o.GetBool(k).ToString().ToLower(), () => o.GetFloat(k) + "f",
                () => o.GetDouble(k) + "d", () => Dump(o.GetSFSObject(k)), () => DumpArray(o.GetSFSArray(k)) };
            foreach (var t in tries) { try { return t(); } catch (Exception) { } }
            return "?";
        }

        static string DumpArray(ISFSArray a)
        {
            var sb = new StringBuilder("[");
            foreach (object e in (IEnumerable)a) sb.Append(sb.Length > 1 ? ", " : "").Append(e is ISFSObject so ? Dump(so) : e is string s ? "\"" + s + "\"" : e);
            return sb.Append(']').ToString();
        }
    }

    /// <summary>One client connection: reads wire messages and hands them to the server under the gate.</summary>
    class Session
    {
        static int count;
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeLock = new object();
        public readonly int Id = Interlocked.Increment(ref count);
        public User User;
        public Room Room;

        public Session(TcpClient c) { client = c; c.NoDelay = true; stream = c.GetStream(); }

        string Who { get { return "#" + Id + (User != null ? " " + User.Name : ""); } }

        public void Run()
        {
            Program.Log("connect #" + Id);
            try
            {
                ISFSObject m;
                while ((m = Wire.Read(stream)) != null)
                {
                    Program.Log("<- " + Who + " " + Program.Dump(m));
                    lock (Program.Gate) Server.Handle(this, m);
                }
            }
            catch (Exception e) { Program.Log("read error #" + Id + ": " + e.Message); }
            finally
            {
                lock (Program.Gate) Server.Drop(this);
                client.Close();
                Program.Log("disconnect #" + Id);
            }
        }

        public void Send(ISFSObject m)
        {
            Program.Log("-> " + Who + " " + Program.Dump(m));
            try { lock (writeLock) Wire.Write(stream, m); }
            catch (Exception e) { Program.Log("write error #" + Id + ": " + e.Message); }
        }
    }
}
