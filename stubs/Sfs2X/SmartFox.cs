// Replacement of the SmartFox client API (Sfs2X), written for this project: the client over TCP.
// A reader thread turns each incoming frame into a queued event; ProcessEvents raises the queued
// events on the caller's thread, and only there the client's state (MySelf, rooms, users) changes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
		readonly Queue<Func<BaseEvent>> queue = new Queue<Func<BaseEvent>>();
		readonly object sync = new object(), sendLock = new object();
		readonly Stopwatch clock = Stopwatch.StartNew();
		TcpClient client;
		NetworkStream stream;
		volatile bool connected, manual;
		Timer lagTimer;
		long pingSent = -1;

		public bool IsConnected { get { return connected; } }
		public User MySelf { get; private set; }
		public Room LastJoinedRoom { get; private set; }
		public SFSUserManager UserManager { get; private set; }

		public SmartFox() { UserManager = new SFSUserManager(); }

		public void AddEventListener(string type, EventListenerDelegate l)
		{
			EventListenerDelegate d;
			listeners.TryGetValue(type, out d);
			listeners[type] = d + l;
		}

		public void RemoveAllEventListeners() { listeners.Clear(); }

		public void Connect(string host, int port)
		{
			var c = new TcpClient { NoDelay = true };
			lock (sync) { if (client != null) return; client = c; manual = false; }
			new Thread(() => Run(c, host, port)) { IsBackground = true, Name = "Sfs2X reader" }.Start();
		}

		void Run(TcpClient c, string host, int port)
		{
			try { c.Connect(host, port); stream = c.GetStream(); }
			catch (Exception)
			{
				lock (sync) if (client == c) client = null;
				c.Close();
				Enqueue(() => Evt(SFSEvent.CONNECTION, "success", false));
				return;
			}
			connected = true;
			Enqueue(() => Evt(SFSEvent.CONNECTION, "success", true));
			try
			{
				ISFSObject read;
				while ((read = Wire.Read(stream)) != null)
				{
					ISFSObject m = read;
					long at = clock.ElapsedMilliseconds;
					Enqueue(() => Handle(m, at));
				}
			}
			catch (Exception) { }
			connected = false;
			string reason = manual ? "manual" : "unknown";
			lock (sync) { if (client == c) client = null; StopLagMonitor(); }
			c.Close();
			Enqueue(() =>
			{
				MySelf = null; LastJoinedRoom = null; UserManager.Clear();
				return Evt(SFSEvent.CONNECTION_LOST, "reason", reason);
			});
		}

		public void Disconnect()
		{
			TcpClient c;
			lock (sync) { c = client; if (c == null) return; manual = true; }
			connected = false;
			try { c.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			c.Close();
		}

		public void Send(IRequest request) { Write(((IMessage)request).Message); }

		void Write(ISFSObject m)
		{
			if (!connected) { Console.WriteLine("[Sfs2X] not connected, dropped " + m.GetUtfString("t")); return; }
			try { lock (sendLock) Wire.Write(stream, m); }
			catch (Exception) { } // the reader thread sees the lost connection
		}

		/// <summary>
		/// Only an interval is taken here. The Sfs2X call also takes a queue size and reports in
		/// PING_PONG the average of that many recent round trips. Here each pong gives the single
		/// round trip measured from the latest ping's send time, so one slow reply shows at full
		/// size.
		/// </summary>
		public void EnableLagMonitor(bool enabled, int intervalSeconds)
		{
			lock (sync)
			{
				StopLagMonitor();
				if (enabled) lagTimer = new Timer(_ => Ping(), null, 0, Math.Max(1, intervalSeconds) * 1000);
			}
		}

		void StopLagMonitor() { if (lagTimer != null) { lagTimer.Dispose(); lagTimer = null; } }

		void Ping()
		{
			if (!connected) return;
			Interlocked.Exchange(ref pingSent, clock.ElapsedMilliseconds);
			var m = new SFSObject();
			m.PutUtfString("t", "ping");
			Write(m);
		}

		public void ProcessEvents()
		{
			while (true)
			{
				Func<BaseEvent> next;
				lock (queue) { if (queue.Count == 0) return; next = queue.Dequeue(); }
				BaseEvent e = next();
				EventListenerDelegate l;
				if (e != null && listeners.TryGetValue(e.Type, out l) && l != null) l(e);
			}
		}

		void Enqueue(Func<BaseEvent> f) { lock (queue) queue.Enqueue(f); }

		BaseEvent Handle(ISFSObject m, long at)
		{
			switch (m.GetUtfString("t"))
			{
			case "login":
				if (!m.GetBool("ok")) return Error(SFSEvent.LOGIN_ERROR, m);
				MySelf = UserManager.Learn(m);
				return Evt(SFSEvent.LOGIN, "user", MySelf, "data", m.GetSFSObject("data"));
			case "logout":
				MySelf = null; LastJoinedRoom = null;
				return Evt(SFSEvent.LOGOUT);
			case "join":
				if (!m.GetBool("ok")) return Error(SFSEvent.ROOM_JOIN_ERROR, m);
				ISFSArray users = m.GetSFSArray("users");
				if (users != null) foreach (SFSObject u in users) UserManager.Learn(u);
				LastJoinedRoom = ToRoom(m.GetSFSObject("room"));
				return Evt(SFSEvent.ROOM_JOIN, "room", LastJoinedRoom);
			case "exit":
				Room room = ToRoom(m.GetSFSObject("room"));
				User user = UserManager.Learn(m.GetSFSObject("user"));
				if (user == MySelf && LastJoinedRoom != null && LastJoinedRoom.Id == room.Id) LastJoinedRoom = null;
				return Evt(SFSEvent.USER_EXIT_ROOM, "user", user, "room", room);
			case "ext":
				return Evt(SFSEvent.EXTENSION_RESPONSE, "cmd", m.GetUtfString("cmd"), "params", m.GetSFSObject("p"));
			case "pong":
				long sent = Interlocked.Read(ref pingSent);
				return sent < 0 ? null : Evt(SFSEvent.PING_PONG, "lagValue", (int)(at - sent));
			default:
				return null;
			}
		}

		Room ToRoom(ISFSObject r)
		{
			int id = r.GetInt("id");
			if (LastJoinedRoom != null && LastJoinedRoom.Id == id) return LastJoinedRoom;
			return new SFSRoom(id, r.GetUtfString("name"), r.GetUtfString("group"));
		}

		static BaseEvent Error(string type, ISFSObject m)
		{
			return Evt(type, "errorMessage", m.GetUtfString("error"), "errorCode", (short)m.GetInt("code"));
		}

		static BaseEvent Evt(string type, params object[] kv)
		{
			var p = new Dictionary<string, object>();
			for (int i = 0; i < kv.Length; i += 2) p[(string)kv[i]] = kv[i + 1];
			return new SFSEvent(type, p);
		}
	}
}
