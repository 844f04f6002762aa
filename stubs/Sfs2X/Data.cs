// Replacement of the SmartFox client API (Sfs2X), written for this project: typed data objects.
// Every value keeps the type it was put with; a getter of another type throws InvalidCastException.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sfs2X.Entities.Data
{
	internal enum Tag : byte { Bool = 1, Int, Long, Float, Double, UtfString, Text, SFSObject, SFSArray }

	internal struct Val
	{
		public readonly Tag Tag; public readonly object V;
		public Val(Tag tag, object v) { Tag = tag; V = v; }
		public T As<T>(Tag tag, string where)
		{
			if (Tag != tag) throw new InvalidCastException(where + " holds " + Tag + ", not " + tag);
			return (T)V;
		}
	}

	/// <summary>
	/// This ISFSObject has only the put and get pairs listed here, whereas the Sfs2X interface also
	/// has byte, short, typed-array and class members such as GetByte and PutIntArray, so code
	/// written against the library may not compile against it.
	/// </summary>
	public interface ISFSObject
	{
		bool ContainsKey(string key); string[] GetKeys(); int Size();
		void PutBool(string key, bool v); bool GetBool(string key);
		void PutInt(string key, int v); int GetInt(string key);
		void PutLong(string key, long v); long GetLong(string key);
		void PutFloat(string key, float v); float GetFloat(string key);
		void PutDouble(string key, double v); double GetDouble(string key);
		void PutUtfString(string key, string v); string GetUtfString(string key);
		void PutText(string key, string v); string GetText(string key);
		void PutSFSObject(string key, ISFSObject v); ISFSObject GetSFSObject(string key);
		void PutSFSArray(string key, ISFSArray v); ISFSArray GetSFSArray(string key);
	}

	public class SFSObject : ISFSObject
	{
		internal readonly Dictionary<string, Val> Items = new Dictionary<string, Val>();

		public static SFSObject NewInstance() { return new SFSObject(); }
		public bool ContainsKey(string key) { return Items.ContainsKey(key); }
		public string[] GetKeys() { return new List<string>(Items.Keys).ToArray(); }
		public int Size() { return Items.Count; }

		internal void Put(string key, Tag tag, object v) { Items[key] = new Val(tag, v); }
		T Get<T>(string key, Tag tag)
		{
			Val v;
			if (Items.TryGetValue(key, out v)) return v.As<T>(tag, "key '" + key + "'");
			if (default(T) == null) return default(T);
			throw new KeyNotFoundException("SFSObject has no key '" + key + "'");
		}

		public void PutBool(string key, bool v) { Put(key, Tag.Bool, v); }
		public bool GetBool(string key) { return Get<bool>(key, Tag.Bool); }
		public void PutInt(string key, int v) { Put(key, Tag.Int, v); }
		public int GetInt(string key) { return Get<int>(key, Tag.Int); }
		public void PutLong(string key, long v) { Put(key, Tag.Long, v); }
		public long GetLong(string key) { return Get<long>(key, Tag.Long); }
		public void PutFloat(string key, float v) { Put(key, Tag.Float, v); }
		public float GetFloat(string key) { return Get<float>(key, Tag.Float); }
		public void PutDouble(string key, double v) { Put(key, Tag.Double, v); }
		public double GetDouble(string key) { return Get<double>(key, Tag.Double); }
		public void PutUtfString(string key, string v) { Put(key, Tag.UtfString, v); }
		public string GetUtfString(string key) { return Get<string>(key, Tag.UtfString); }
		public void PutText(string key, string v) { Put(key, Tag.Text, v); }
		public string GetText(string key) { return Get<string>(key, Tag.Text); }
		public void PutSFSObject(string key, ISFSObject v) { Put(key, Tag.SFSObject, v); }
		public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key, Tag.SFSObject); }
		public void PutSFSArray(string key, ISFSArray v) { Put(key, Tag.SFSArray, v); }
		public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key, Tag.SFSArray); }
	}

	/// <summary>
	/// Only objects, UTF strings and ints can be added or read here, whereas the Sfs2X ISFSArray
	/// also has adders and getters for the other types, such as AddBool, AddLong and GetDouble.
	/// </summary>
	public interface ISFSArray : IEnumerable
	{
		int Count { get; } int Size();
		void AddSFSObject(ISFSObject v); ISFSObject GetSFSObject(int index);
		void AddUtfString(string v); string GetUtfString(int index);
		void AddInt(int v); int GetInt(int index);
	}

	public class SFSArray : ISFSArray
	{
		internal readonly List<Val> Items = new List<Val>();

		public static SFSArray NewInstance() { return new SFSArray(); }
		public int Count { get { return Items.Count; } }
		public int Size() { return Items.Count; }
		internal void Add(Tag tag, object v) { Items.Add(new Val(tag, v)); }
		T Get<T>(int index, Tag tag) { return Items[index].As<T>(tag, "index " + index); }

		public void AddSFSObject(ISFSObject v) { Add(Tag.SFSObject, v); }
		public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index, Tag.SFSObject); }
		public void AddUtfString(string v) { Add(Tag.UtfString, v); }
		public string GetUtfString(int index) { return Get<string>(index, Tag.UtfString); }
		public void AddInt(int v) { Add(Tag.Int, v); }
		public int GetInt(int index) { return Get<int>(index, Tag.Int); }
		public IEnumerator GetEnumerator() { foreach (Val v in Items) yield return v.V; }
	}
}
