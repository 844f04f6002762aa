// Replacement of the SmartFox client API (Sfs2X), written for this project: the binary framing that
// the client and the game server stand-in speak. Frame = 4-byte big-endian length + payload.
// Payload (little-endian): object = int32 count (-1: null), then per entry key string, tag byte, value;
// array = int32 count (-1: null), then per element tag byte, value; string = int32 byte count (-1: null)
// + UTF-8; Bool 1 byte, Int int32, Long int64, Float float32, Double float64.
using System;
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
	public static class Wire
	{
		const int MaxFrame = 16 << 20;

		public static void Write(Stream s, ISFSObject msg)
		{
			var ms = new MemoryStream();
			ms.Write(new byte[4], 0, 4);
			var w = new BinaryWriter(ms, Encoding.UTF8);
			WriteObject(w, msg);
			w.Flush();
			byte[] buf = ms.GetBuffer();
			int n = (int)ms.Length - 4;
			buf[0] = (byte)(n >> 24); buf[1] = (byte)(n >> 16); buf[2] = (byte)(n >> 8); buf[3] = (byte)n;
			s.Write(buf, 0, (int)ms.Length);
			s.Flush();
		}

		/// <summary>Reads one frame; null at the end of the stream (before a frame starts).</summary>
		public static ISFSObject Read(Stream s)
		{
			byte[] head = new byte[4];
			if (!Fill(s, head, true)) return null;
			int n = head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3];
			if (n < 0 || n > MaxFrame) throw new InvalidDataException("bad frame length " + n);
			byte[] body = new byte[n];
			Fill(s, body, false);
			return ReadObject(new BinaryReader(new MemoryStream(body), Encoding.UTF8));
		}

		static bool Fill(Stream s, byte[] buf, bool eofOk)
		{
			for (int got = 0; got < buf.Length; )
			{
				int r = s.Read(buf, got, buf.Length - got);
				if (r <= 0)
				{
					if (got == 0 && eofOk) return false;
					throw new EndOfStreamException("stream ended inside a frame");
				}
				got += r;
			}
			return true;
		}

		static void WriteObject(BinaryWriter w, ISFSObject o)
		{
			if (o == null) { w.Write(-1); return; }
			var so = (SFSObject)o;
			w.Write(so.Items.Count);
			foreach (var kv in so.Items) { WriteString(w, kv.Key); WriteValue(w, kv.Value); }
		}

		static void WriteArray(BinaryWriter w, ISFSArray a)
		{
			if (a == null) { w.Write(-1); return; }
			var sa = (SFSArray)a;
			w.Write(sa.Items.Count);
			foreach (Val v in sa.Items) WriteValue(w, v);
		}

		static void WriteString(BinaryWriter w, string str)
		{
			if (str == null) { w.Write(-1); return; }
			byte[] b = Encoding.UTF8.GetBytes(str);
			w.Write(b.Length); w.Write(b);
		}

		static void WriteValue(BinaryWriter w, Val v)
		{
			w.Write((byte)v.Tag);
			switch (v.Tag)
			{
			case Tag.Bool: w.Write((bool)v.V); break;
			case Tag.Int: w.Write((int)v.V); break;
			case Tag.Long: w.Write((long)v.V); break;
			case Tag.Float: w.Write((float)v.V); break;
			case Tag.Double: w.Write((double)v.V); break;
			case Tag.UtfString: case Tag.Text: WriteString(w, (string)v.V); break;
			case Tag.SFSObject: WriteObject(w, (ISFSObject)v.V); break;
			case Tag.SFSArray: WriteArray(w, (ISFSArray)v.V); break;
			}
		}

		static SFSObject ReadObject(BinaryReader r)
		{
			int n = r.ReadInt32();
			if (n < 0) return null;
			var o = new SFSObject();
			for (int i = 0; i < n; i++)
			{
				string key = ReadString(r);
				Val v = ReadValue(r);
				o.Put(key, v.Tag, v.V);
			}
			return o;
		}

		static SFSArray ReadArray(BinaryReader r)
		{
			int n = r.ReadInt32();
			if (n < 0) return null;
			var a = new SFSArray();
			for (int i = 0; i < n; i++) { Val v = ReadValue(r); a.Add(v.Tag, v.V); }
			return a;
		}

		static string ReadString(BinaryReader r)
		{
			int n = r.ReadInt32();
			return n < 0 ? null : Encoding.UTF8.GetString(r.ReadBytes(n));
		}

		static Val ReadValue(BinaryReader r)
		{
			var tag = (Tag)r.ReadByte();
			switch (tag)
			{
			case Tag.Bool: return new Val(tag, r.ReadBoolean());
			case Tag.Int: return new Val(tag, r.ReadInt32());
			case Tag.Long: return new Val(tag, r.ReadInt64());
			case Tag.Float: return new Val(tag, r.ReadSingle());
			case Tag.Double: return new Val(tag, r.ReadDouble());
			case Tag.UtfString: case Tag.Text: return new Val(tag, ReadString(r));
			case Tag.SFSObject: return new Val(tag, ReadObject(r));
			case Tag.SFSArray: return new Val(tag, ReadArray(r));
			default: throw new InvalidDataException("unknown type tag " + (byte)tag);
			}
		}
	}
}
