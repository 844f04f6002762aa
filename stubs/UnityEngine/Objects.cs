// Part of the Unity engine stand-in (stubs/UnityEngine): Object, GameObject, Component, Transform,
// Behaviour/MonoBehaviour, Instantiate and the scene placeholders (DESIGN.md "The engine stand-in").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal string ownName = "";

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.ownName : ownName; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.ownName = value; else ownName = value; }
        }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (Alive(obj)) Engine.destroyQueue.Add(obj); }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = Engine.ActiveComponents(typeof(T)).FirstOrDefault();
            // On a miss, when Engine.Addable accepts the type, a new placeholder object carrying
            // the component is returned, unlike Unity, which returns null.
            if (found != null || !Engine.Addable(typeof(T))) return (T)(Object)found;
            var go = new GameObject(typeof(T).Name, typeof(RectTransform)) { placeholder = true };
            return (T)(Object)go.AddComponent(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = Engine.ActiveComponents(type).ToList();
            var arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Object[])arr;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);

        /// <summary>
        /// The rotation argument is ignored, whereas Unity applies it to the new object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Engine.Instantiate(original, parent, position);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentGo;
        internal SceneData sceneRef;
        internal bool selfActive = true, placeholder, homeless;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            ownName = name;
            sceneRef = Engine.ActiveScene;
            Engine.roots.Add(this);
            Engine.Attach(this, new Transform());
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform { get; internal set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (parentGo is null || parentGo.activeInHierarchy);
        internal SceneData scene => parentGo is null ? sceneRef : parentGo.scene;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            var c = components.FirstOrDefault(x => x is T && !x.destroyed);
            if (c == null && placeholder && Engine.Addable(typeof(T)))
            {
                c = AddComponent(typeof(T));
                // It stands for a script the scene held since it loaded, so its Start has run already.
                if (c is MonoBehaviour mb && mb.enabledState) { mb.started = true; Engine.Call(mb, "Start"); }
            }
            return c is T t ? t : default(T);
        }

        public T[] GetComponents<T>() => components.Where(x => !x.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var c = GetComponents<T>().FirstOrDefault();
            foreach (var child in children.ToList())
                if (c == null && !child.destroyed) c = child.GetComponentInChildren<T>(includeInactive);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) => Engine.AddComponent(this, type, true);

        /// <summary>An active object by name or path; on a miss a placeholder (DESIGN.md "Placeholders" 3).</summary>
        public static GameObject Find(string name) => Engine.FindGlobal(name);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject go;
        [NonSerialized] internal bool awoken, enabledState, started;

        public GameObject gameObject { get { return go; } internal set { go = value; } }
        public Transform transform => go?.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos, scale = new Vector3(1, 1, 1), euler;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 localEulerAngles { get { return euler; } set { euler = value; } }

        public Vector3 position
        {
            // Only adds up parent positions, ignoring parent rotation and scale, which Unity's
            // world position takes into account.
            get { return parent == null ? localPos : parent.position + localPos; }
            set { localPos = parent == null ? value : value - parent.position; }
        }

        public Transform parent { get { return gameObject.parentGo?.transform; } set { SetParent(value); } }
        public int childCount => gameObject.children.Count;

        public Transform GetChild(int index)
        {
            var go = gameObject;
            // On a placeholder, an index past the end creates children named Child0, Child1 and so
            // on up to it, where Unity would throw.
            while (go.placeholder && index >= go.children.Count)
                Engine.NewChild(go, "Child" + go.children.Count);
            if (index < 0 || index >= go.children.Count) throw new UnityException("Transform child out of bounds");
            return go.children[index].transform;
        }

        /// <summary>A child by name or '/' path; on a placeholder the missing children are made.</summary>
        public Transform Find(string n)
        {
            var cur = gameObject;
            foreach (var part in n.Split('/'))
            {
                var next = cur.children.FirstOrDefault(c => c.ownName == part);
                if (next == null && cur.placeholder) next = Engine.AdoptOrCreate(cur, part);
                if (next == null) return null;
                cur = next;
            }
            return cur.transform;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            Engine.Reparent(gameObject, p?.gameObject);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        public void SetAsFirstSibling()
        {
            var list = gameObject.parentGo?.children ?? Engine.roots;
            list.Remove(gameObject);
            list.Insert(0, gameObject);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < gameObject.children.Count; i++) yield return gameObject.children[i].transform;
        }
    }

    /// <summary>
    /// The three offsets are stored independently, whereas in Unity they are derived from each
    /// other and the anchors, so setting one here changes neither of the others.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool on = true;
        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; if (gameObject != null) Engine.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, null);
        public void Invoke(string methodName, float time) => Coroutines.Invoke(this, methodName, time);
        public void CancelInvoke() => Coroutines.CancelInvoke(this);
        public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type[] types;
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new[] { requiredComponent, requiredComponent2 }; }
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
}
