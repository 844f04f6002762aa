// Part of the Unity engine stand-in (stubs/UnityEngine): value types, Debug, Application, PlayerPrefs (a file),
// WWW (a real HTTP GET), components that only record what they were asked (Animator, AudioSource,
// ParticleSystem), the LeanTween plug-in, and the namespaces the scripts import without using.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f, 1);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum FontStyle { Normal = 0, Bold = 1 }
    public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4, LowerCenter = 7 }

    public struct Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
    }

    public static class Application
    {
        /// <summary>
        /// Reads the APP_VERSION environment variable, falling back to "1.0", whereas Unity returns
        /// the version set in the player settings.
        /// </summary>
        public static string version => Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0";
        /// <summary>
        /// A fixed string in this stub, whereas Unity returns the bundle identifier from the player
        /// settings.
        /// </summary>
        public static string identifier => "com.game.client";
        /// <summary>
        /// The directory of the running process with its trailing separator removed, not the game's
        /// data folder that Unity returns.
        /// </summary>
        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Only raises PlayerLoop.QuitRequested, so nothing closes here, unlike Unity, which shuts
        /// the player down outside the editor.
        /// </summary>
        public static void Quit() { PlayerLoop.QuitRequested = true; }
    }

    /// <summary>Kept in the file named by env PLAYERPREFS_FILE (default ~/.config/gameclient/playerprefs.txt), written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "gameclient", "playerprefs.txt");

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m =>
            m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);

        // Each line: type letter (i or s), tab, key, tab, value.
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3) prefs[Unesc(p[1])] = p[0] + Unesc(p[2]);
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Called by every Set and Delete, so each change rewrites the whole file at once, whereas
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit.
        /// </summary>
        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Prefs.Select(kv => kv.Value.Substring(0, 1) + "\t" + Esc(kv.Key) + "\t" + Esc(kv.Value.Substring(1))));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : 0;
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : "";
        public static void SetInt(string key, int value) { Prefs[key] = "i" + value; Write(); }
        public static void SetString(string key, string value) { Prefs[key] = "s" + value; Write(); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Write(); }
        public static void DeleteAll() { Prefs.Clear(); Write(); }
        internal static void Reset() { prefs = null; }
    }

    /// <summary>A real HTTP GET on a background thread.</summary>
    public class WWW : CustomYieldInstruction
    {
        volatile bool done;
        string body = "", err;

        public WWW(string url)
        {
            this.url = url;
            new Thread(() =>
            {
                try
                {
                    // Team rule: no network except the loopback host.
                    if (!new Uri(url).IsLoopback) throw new InvalidOperationException("WWW: refused non-local url " + url);
                    using (var wc = new WebClient { Proxy = null, Encoding = Encoding.UTF8 }) body = wc.DownloadString(url);
                }
                catch (WebException e) when (e.Response != null)
                {
                    err = e.Message;
                    using (var r = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8)) body = r.ReadToEnd();
                }
                catch (Exception e) { body = ""; err = e.Message; Console.Error.WriteLine(e.Message); }
                done = true;
            }) { IsBackground = true }.Start();
        }

        public string url { get; }
        public bool isDone => done;
        public string text => done ? body : "";
        /// <summary>As Unity's: null on success, else the failure (an HTTP error status or no connection).</summary>
        public string error => done ? err : null;
        public override bool keepWaiting => !done;
    }

    public class Animator : Behaviour
    {
        internal string state;
        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The duration is ignored and the state switches at once, where Unity blends between
        /// states over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        internal bool playing;
        public AudioClip clip { get; set; }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        internal bool playing;
        public void Play() { playing = true; }
    }
}

/// <summary>The LeanTween plug-in: nothing moves; when a tween's time is up it sets its end value and calls back.</summary>
public class LTDescr
{
    internal GameObject target;
    internal float end;
    internal Action apply, onComplete;

    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action apply)
    {
        var d = new LTDescr { target = target, end = UnityEngine.Clock.Now + time, apply = apply };
        tweens.Add(d);
        return d;
    }

    static void SetColor(GameObject g, Func<Color, Color> f)
    {
        foreach (var gr in g.GetComponents<Graphic>()) gr.color = f(gr.color);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () => gameObject.transform.localScale = to);
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => scale(rectTrans.gameObject, to, time);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Add(gameObject, time, () => gameObject.transform.localPosition = to);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        var p = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(p.x, to, p.z);
    });

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) => Add(gameObject, time, () =>
    {
        var e = gameObject.transform.localEulerAngles;
        gameObject.transform.localEulerAngles = new Vector3(e.x, e.y, to);
    });

    public static LTDescr alpha(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, () => SetColor(gameObject, c => new Color(c.r, c.g, c.b, to)));
    public static LTDescr alpha(RectTransform rectTrans, float to, float time) => alpha(rectTrans.gameObject, to, time);
    public static LTDescr color(RectTransform rectTrans, Color to, float time) => Add(rectTrans.gameObject, time, () => SetColor(rectTrans.gameObject, c => to));

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject));
    public static void cancel(RectTransform rectTrans) => cancel(rectTrans.gameObject);

    internal static void Step()
    {
        foreach (var t in tweens.Where(t => t.end <= UnityEngine.Clock.time).ToList())
        {
            tweens.Remove(t);
            if (!t.target) continue;
            try { t.apply(); t.onComplete?.Invoke(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
    }

    internal static void Reset() => tweens.Clear();
}

namespace Anim2D.SpriteSetAnimation { internal static class NamespaceAnchor { } }
namespace Unity.Collections.LowLevel.Unsafe { internal static class NamespaceAnchor { } }
namespace UnityEngine.SocialPlatforms.Impl { internal static class NamespaceAnchor { } }
