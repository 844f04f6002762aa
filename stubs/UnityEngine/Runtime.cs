// Part of the Unity engine stand-in (stubs/UnityEngine): the player loop (frames on the real clock),
// coroutines and yield instructions, Invoke, Input, and scenes (SceneManager, Scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Stand-in extra (not Unity API): the host and tests drive frames through this class.</summary>
    public static class PlayerLoop
    {
        static bool inFrame, quitSent;
        internal static bool InFrame => inFrame;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame: scene loads, Start, Update, Invoke, coroutines, tweens, then Destroy.</summary>
        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                Clock.NextFrame();
                Input.NextFrame();
                SceneManager.ProcessLoads();
                Engine.behaviours.RemoveAll(b => b.destroyed);
                foreach (var mb in Engine.behaviours.ToList())
                    if (!mb.destroyed && mb.enabledState && !mb.started) { mb.started = true; Engine.Call(mb, "Start"); }
                foreach (var mb in Engine.behaviours.ToList())
                    if (!mb.destroyed && mb.enabledState && mb.started) Engine.Call(mb, "Update");
                Coroutines.RunInvokes();
                Coroutines.Resume();
                LeanTween.Step();
                Engine.ProcessDestroyQueue();
                if (QuitRequested && !quitSent)
                {
                    quitSent = true;
                    // Sent once, at the end of the frame that sees the request, to every behaviour
                    // not destroyed; the process is not closed as in Unity, and Run simply stops
                    // looping.
                    foreach (var mb in Engine.behaviours.ToList()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationQuit");
                }
            }
            finally { inFrame = false; }
        }

        /// <summary>Stand-in extra (not Unity API): the root objects of every scene, in order.</summary>
        public static GameObject[] Roots => Engine.roots.Where(g => !g.destroyed).ToArray();

        /// <summary>Runs frames in real time (about 30 a second) for the given seconds, or until Quit.</summary>
        public static void Run(float seconds)
        {
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds && !QuitRequested)
            {
                var start = sw.Elapsed.TotalMilliseconds;
                Frame();
                int rest = (int)(start + 1000.0 / 30 - sw.Elapsed.TotalMilliseconds);
                if (rest > 0) Thread.Sleep(rest);
            }
        }

        /// <summary>Destroys every object and clears scenes, coroutines, input and state (for tests).</summary>
        public static void Reset()
        {
            Engine.Reset();
            Coroutines.Reset();
            LeanTween.Reset();
            SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            UnityEngine.EventSystems.EventSystem.current = null;
            QuitRequested = quitSent = false;
            Clock.Reset();
        }
    }

    internal static class Clock
    {
        static Stopwatch sw = Stopwatch.StartNew();
        internal static float time;
        internal static int frame;
        internal static float Realtime => (float)sw.Elapsed.TotalSeconds;
        /// <summary>The frame's time inside a frame, else the real clock (for waits started between frames).</summary>
        internal static float Now => PlayerLoop.InFrame ? time : Realtime;
        internal static void NextFrame() { time = Realtime; frame++; }
        internal static void Reset() { sw = Stopwatch.StartNew(); time = 0; frame = 0; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Clock.Realtime + time; }
        public override bool keepWaiting => Clock.Realtime < until;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    /// <summary>Runs coroutines and Invoke calls the way the engine does, after Update each frame.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            running.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); more = false; }
                if (!more) { Finish(co); return; }
                var w = co.routine.Current;
                if (w is IEnumerator nested && !(w is CustomYieldInstruction)) w = Start(co.owner, nested);
                if (w is Coroutine c && c.done) continue;
                co.wait = w;
                co.frame = Clock.frame;
                // Counted on the frame clock with no time scale, whereas Unity's WaitForSeconds
                // follows Time.timeScale.
                if (w is WaitForSeconds ws) co.until = Clock.Now + ws.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (var parent in running.Where(p => p.wait == co && !p.done).ToList()) Step(parent);
        }

        static bool Ready(Coroutine co)
        {
            if (Clock.frame <= co.frame) return false;
            switch (co.wait)
            {
                case Coroutine c: return c.done;
                case WaitForSeconds _: return Clock.time >= co.until;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Resume()
        {
            foreach (var co in running.ToList()) if (!co.done && Ready(co)) Step(co);
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in running.Where(c => c.owner == (object)mb && (routine == null || c.routine == routine)).ToList())
            {
                co.done = true;
                running.Remove(co);
            }
        }

        internal static void Invoke(MonoBehaviour mb, string name, float time) => invokes.Add((mb, name, Clock.Now + time));

        internal static void CancelInvoke(MonoBehaviour mb) => invokes.RemoveAll(i => i.mb == (object)mb);

        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == (object)mb && i.name == name);

        internal static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Clock.time).ToList())
            {
                invokes.Remove(i);
                if (i.mb.destroyed) continue;
                if (Engine.Method(i.mb.GetType(), i.name) == null)
                    Console.Error.WriteLine("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
                else Engine.Call(i.mb, i.name);
            }
        }

        internal static void Reset() { running.Clear(); invokes.Clear(); }
    }

    public enum KeyCode { Tab = 9, Return = 13, C = 99, L = 108, KeypadEnter = 271 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Stand-in extra (not Unity API): GetKeyDown/GetKey return true for the key in the next frame.</summary>
        public static void Press(KeyCode key) { lock (pressed) pressed.Add(key); }

        /// <summary>
        /// Same as GetKeyDown: true only in the one frame after Press, whereas Unity's GetKey stays
        /// true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(string name) =>
            name == "enter" ? down.Contains(KeyCode.KeypadEnter) : Enum.TryParse(name, true, out KeyCode k) && down.Contains(k);

        internal static void NextFrame()
        {
            down.Clear();
            lock (pressed) { down.UnionWith(pressed); pressed.Clear(); }
        }

        internal static void Reset() { down.Clear(); lock (pressed) pressed.Clear(); }
    }
}

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal bool loaded;
        internal SceneData(string name) { this.name = name; }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal SceneData data;
        public bool isLoaded => data != null && data.loaded;
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            // An unloaded or unknown scene gives an empty array, where Unity throws an
            // ArgumentException.
            return isLoaded ? Engine.roots.Where(g => !g.destroyed && g.sceneRef == d).ToArray() : new GameObject[0];
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
        static readonly List<SceneData> loadedScenes = new List<SceneData>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

        /// <summary>Stand-in extra (not Unity API): build() creates the scene's root objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build) { registered[name] = build; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>Loads in the next frame (Single replaces every loaded scene); an unregistered name loads an empty scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            // The scene's objects are destroyed during this call and the operation is already done
            // on return, whereas Unity unloads over later frames.
            if (scene.isLoaded) Unload(scene.data);
            op.progress = 1; op.isDone = true;
            return op;
        }

        public static Scene GetSceneByName(string name) => new Scene { data = loadedScenes.LastOrDefault(s => s.name == name) };

        internal static void ProcessLoads()
        {
            var list = pending.ToList();
            pending.Clear();
            foreach (var (name, mode, op) in list)
            {
                var data = new SceneData(name) { loaded = true };
                var active = Engine.activeScene;
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var s in loadedScenes.ToList()) Unload(s);
                    if (active != null) Unload(active);
                    active = data;
                }
                loadedScenes.Add(data);
                Engine.activeScene = data;
                if (registered.TryGetValue(name, out var build))
                    try { build(); } catch (Exception e) { Engine.LogException(e); }
                Engine.activeScene = active;
                op.progress = 1; op.isDone = true;
            }
        }

        static void Unload(SceneData s)
        {
            s.loaded = false;
            loadedScenes.Remove(s);
            foreach (var g in Engine.roots.Where(g => g.sceneRef == s).ToList()) Engine.DestroyNow(g);
        }

        internal static void Reset() { registered.Clear(); loadedScenes.Clear(); pending.Clear(); }
    }
}
