// Part of the Unity engine stand-in (stubs/UnityEngine): the object registry, the lifecycle calls made by
// reflection as Unity makes them, Destroy at the end of a frame, Instantiate and the scene placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static SceneData activeScene;
        static int suppress;

        internal static SceneData ActiveScene => activeScene ?? (activeScene = new SceneData("Untitled") { loaded = true });

        // ---- lifecycle -------------------------------------------------------------------------------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message method like Unity: logs its exception; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            try { if (m.Invoke(c, null) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e);

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.children.ToArray().SelectMany(Subtree));

        /// <summary>Brings every component under go to the state its activation asks for: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            if (suppress > 0 || go.destroyed) return;
            foreach (var g in Subtree(go).ToList())
            {
                foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (c.destroyed || g.destroyed) continue;
                    if (g.activeInHierarchy && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    bool want = g.activeInHierarchy && c.enabled && !c.destroyed;
                    if (want && !c.enabledState) { c.enabledState = true; Call(c, "OnEnable"); }
                    else if (!want && c.enabledState) { c.enabledState = false; Call(c, "OnDisable"); }
                    if (!g.activeInHierarchy) Coroutines.Stop(c, null);
                }
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            if (c is Transform t) { go.transform = t; go.components.Insert(0, t); }
            else go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type, bool fill)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in rc.types)
                    if (t != null && !go.components.Any(x => t.IsInstanceOfType(x) && !x.destroyed)) AddComponent(go, t, fill);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                var old = go.transform;
                var nt = (Transform)Activator.CreateInstance(type);
                nt.localPosition = old.localPosition; nt.localScale = old.localScale; nt.localEulerAngles = old.localEulerAngles;
                go.components.Remove(old); old.destroyed = true;
                Attach(go, nt);
                return nt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            suppress++;
            try { if (fill) FillPlaceholders(c); }
            finally { suppress--; }
            Refresh(go);
            return c;
        }

        // ---- tree ------------------------------------------------------------------------------------
        internal static void Reparent(GameObject go, GameObject p)
        {
            for (var a = p; !(a is null); a = a.parentGo) if (ReferenceEquals(a, go)) return;
            if (ReferenceEquals(go.parentGo, p) && (!(p is null) || roots.Contains(go))) return;
            var scene = go.scene;
            if (!(go.parentGo is null)) go.parentGo.children.Remove(go); else roots.Remove(go);
            go.parentGo = p;
            go.homeless = false;
            if (!(p is null)) p.children.Add(go);
            else { go.sceneRef = scene; roots.Add(go); }
        }

        internal static GameObject NewChild(GameObject parent, string name)
        {
            var g = new GameObject(name, typeof(RectTransform)) { placeholder = true };
            Reparent(g, parent);
            Refresh(g);
            return g;
        }

        internal static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(Subtree).Where(g => !g.destroyed);

        internal static IEnumerable<Component> ActiveComponents(Type t) =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => t.IsInstanceOfType(c) && !c.destroyed);

        internal static bool Addable(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        // ---- placeholders (DESIGN.md "Placeholders: the scenes are not written") ------------------------
        // Placeholders stand for UI scene objects, so they carry a RectTransform from the start.
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            var chain = new List<Type>();
            for (var k = t; k != null && k != typeof(object); k = k.BaseType) chain.Insert(0, k);
            return chain.SelectMany(k => k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsNotSerialized && !f.IsInitOnly &&
                    (f.IsPublic || f.DeclaringType.Assembly == typeof(Engine).Assembly ||
                     f.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField")));
        }

        static void FillPlaceholders(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly))
            {
                if (f.GetValue(c) != null) continue;
                var ft = f.FieldType;
                // Unity leaves an unassigned object reference null. This stub instead fills it
                // with a child object named after the field, or with a component on such a child
                // or a reused script found on the owner or a parent, so code that tests the field
                // for null sees an object.
                if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Placeholder(c.gameObject, ft, f.Name));
                else if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }

        static Object Placeholder(GameObject owner, Type t, string name)
        {
            if (t == typeof(GameObject)) return NamedChild(owner, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!Addable(t)) return null;
                if (t.Assembly != typeof(Engine).Assembly) // a script: reuse one on the object or a parent, so loops end
                {
                    for (var a = owner; !(a is null); a = a.parentGo)
                        if (a.components.FirstOrDefault(x => t.IsInstanceOfType(x) && !x.destroyed) is Component found) return found;
                }
                var child = NamedChild(owner, name);
                return child.components.FirstOrDefault(x => t.IsInstanceOfType(x)) ?? AddComponent(child, t, true);
            }
            if (t.IsAbstract || t == typeof(Object)) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        static GameObject NamedChild(GameObject owner, string name) =>
            owner.children.FirstOrDefault(g => g.ownName == name && !g.destroyed) ?? NewChild(owner, name);

        internal static GameObject AdoptOrCreate(GameObject parent, string name)
        {
            var h = roots.FirstOrDefault(g => g.homeless && g.ownName == name && !g.destroyed);
            if (h == null) return NewChild(parent, name);
            Reparent(h, parent);
            Refresh(h);
            return h;
        }

        internal static GameObject FindGlobal(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            Func<Func<GameObject, bool>, GameObject> match = ok => AllObjects()
                .Where(g => g.ownName == parts[0] && (!rooted || g.parentGo is null))
                .Select(g => FindPath(g, parts.Skip(1))).FirstOrDefault(g => g != null && ok(g));
            // An active match wins, then any match marked as a placeholder, even if it is
            // inactive. Unity's GameObject.Find returns null when no active object matches. This
            // stub never returns null: it builds a new placeholder chain under a root marked
            // homeless and returns its last object, which AdoptOrCreate can later move under a
            // parent of the same name.
            var hit = match(g => g.activeInHierarchy) ?? match(g => g.placeholder);
            if (hit != null) return hit;
            var root = new GameObject(parts[0], typeof(RectTransform)) { placeholder = true, homeless = true };
            var cur = root;
            foreach (var p in parts.Skip(1)) cur = NewChild(cur, p);
            return cur;
        }

        static GameObject FindPath(GameObject g, IEnumerable<string> parts)
        {
            foreach (var p in parts) if ((g = g.children.FirstOrDefault(c => c.ownName == p && !c.destroyed)) == null) return null;
            return g;
        }

        // ---- Instantiate -----------------------------------------------------------------------------
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var srcGo = original is Component oc ? oc.gameObject : original as GameObject;
            // Unity can clone any Object, such as a ScriptableObject or a Material, while this
            // stub accepts only a GameObject or a component and throws ArgumentException for
            // anything else.
            if (srcGo == null) throw new ArgumentException("Instantiate: not a GameObject or component");
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            suppress++;
            try
            {
                copy = CopyNode(srcGo, map);
                foreach (var kv in map.Where(kv => kv.Key is Component).ToList()) CopyFields(kv.Key, kv.Value, map);
            }
            finally { suppress--; }
            copy.ownName = srcGo.ownName + "(Clone)";
            if (parent != null) Reparent(copy, parent.gameObject);
            if (position.HasValue) copy.transform.position = position.Value;
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyNode(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.ownName) { selfActive = src.selfActive, placeholder = src.placeholder };
            map[src] = g;
            foreach (var c in src.components.Where(c => !c.destroyed))
            {
                Component n;
                if (c is Transform) n = c.GetType() == g.transform.GetType() ? g.transform : AddComponent(g, c.GetType(), false);
                else Attach(g, n = (Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            foreach (var child in src.children.Where(x => !x.destroyed).ToList()) Reparent(CopyNode(child, map), g);
            return g;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            Func<object, object> remap = v => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = f.GetValue(src);
                var ft = f.FieldType;
                // Fields of a non-Object class type that are neither arrays nor lists fall through
                // every branch, so the copy keeps what its constructor gave them. Unity's
                // Instantiate copies such serializable nested objects by value. Array and list
                // elements are remapped into the copy only when they are Objects and are otherwise
                // shared with the source.
                if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, remap(v));
                else if (v is Array a)
                {
                    var na = Array.CreateInstance(ft.GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(remap(a.GetValue(i)), i);
                    f.SetValue(dst, na);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(ft);
                    foreach (var e in (IList)v) nl.Add(remap(e));
                    f.SetValue(dst, nl);
                }
            }
        }

        // ---- Destroy ---------------------------------------------------------------------------------
        internal static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var q = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
        }

        /// <summary>
        /// A Transform passed here is left in place without any message, while Unity refuses to
        /// destroy a Transform component and logs an error.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var all = Subtree(go).Where(g => !g.destroyed).ToList();
                var comps = all.SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
                foreach (var mb in comps.OfType<MonoBehaviour>())
                    if (mb.enabledState) { mb.enabledState = false; Call(mb, "OnDisable"); }
                foreach (var mb in comps.OfType<MonoBehaviour>()) if (mb.awoken) Call(mb, "OnDestroy");
                if (!(go.parentGo is null)) go.parentGo.children.Remove(go); else roots.Remove(go);
                foreach (var c in comps) Forget(c);
                foreach (var g in all) g.destroyed = true;
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabledState) { mb.enabledState = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.gameObject?.components.Remove(c);
                Forget(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb, null); Coroutines.CancelInvoke(mb); }
        }

        internal static void Reset()
        {
            for (int i = 0; i < 5 && roots.Count > 0; i++) foreach (var g in roots.ToList()) DestroyNow(g);
            roots.Clear(); behaviours.Clear(); destroyQueue.Clear();
            activeScene = null;
        }
    }
}
