// Stand-in for the Unity engine (not the engine itself): objects, components, transforms and the one
// frame loop that runs the scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copy = Engine.Copy(source, position, rotation);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }
        public static void Destroy(Object obj) => Engine.dead.Add(obj);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool isPrefab; // a prefab (an asset): only copied by Instantiate, never run itself
        internal List<Component> components = new List<Component>();
        public Transform transform => (Transform)components[0];
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.loading && !isPrefab && c is MonoBehaviour b) Engine.Send(b, "Awake");
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(localScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) =>
            Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z));
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });
        public static void print(object message) => Debug.Log(message);
    }

    // The host's handle on the loop: Load a scene of SceneManager's build list, then run Frame after frame.
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float at; public int frame; }
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<Object> dead = new HashSet<Object>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static bool loading;
        internal static int active, pending = -1, frame;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.isPrefab);
        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        public static void Load(int buildIndex)
        {
            objects.Clear(); dead.Clear(); routines.Clear(); touching.Clear();
            active = buildIndex;
            loading = true;
            SceneManagement.SceneManager.buildList[buildIndex]();
            loading = false;
            Application.isPlaying = true;
            foreach (var b in Behaviours()) Send(b, "Awake");
        }

        public static void Frame()
        {
            frame++;
            var all = Behaviours();
            foreach (var b in all.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in all) Send(b, "Update");
            foreach (var r in routines.ToList()) if (r.frame < frame && Time.time >= r.at) Step(r);
            Physics();
            foreach (var b in all) Send(b, "LateUpdate");
            Time.time += Time.deltaTime;
            foreach (var o in dead) if (o is GameObject g) objects.Remove(g); else if (o is Component c) c.gameObject.components.Remove(c);
            dead.Clear();
            routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
            if (pending >= 0) { int index = pending; pending = -1; Load(index); }
        }

        internal static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.steps.MoveNext()) { routines.Remove(r); return; }
            r.at = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            if (!routines.Contains(r)) routines.Add(r);
        }

        static void Physics()
        {
            foreach (var g in Live().ToList())
            {
                var rb = g.GetComponent<Rigidbody>();
                if (rb != null) g.transform.position += rb.velocity * Time.deltaTime;
                var agent = g.GetComponent<AI.NavMeshAgent>();
                if (agent == null || !agent.hasPath) continue;
                var way = agent.destination - g.transform.position;
                float left = way.magnitude - agent.stoppingDistance;
                if (left > 0) g.transform.position += way.normalized * MathF.Min(left, agent.speed * Time.deltaTime);
            }
            var colliders = Live().SelectMany(g => g.components).OfType<SphereCollider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Vector3.Distance(colliders[i].transform.position, colliders[j].transform.position) <= colliders[i].radius + colliders[j].radius)
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching).ToList()) Touch(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now).ToList()) Touch(pair, "OnTriggerExit");
            touching = now;
        }

        static void Touch((Collider a, Collider b) pair, string message)
        {
            foreach (var s in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, pair.b);
            foreach (var s in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, message, pair.a);
        }

        // Messages go by name, private or public, as Unity sends them.
        internal static void Send(MonoBehaviour b, string message, Collider other = null)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var m = b.GetType().GetMethod(message, flags, other == null ? Type.EmptyTypes : new[] { typeof(Collider) });
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, other == null ? null : new object[] { other }, null);
        }

        // A copy of the object and its components; a field of the copy that pointed into the original points into the copy.
        internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = (GameObject)source.Clone();
            copy.name = source.name + "(Clone)";
            copy.isPrefab = false;
            copy.components = source.components.Select(c => { var k = (Component)c.Clone(); map[c] = k; return k; }).ToList();
            map[source] = copy;
            foreach (var c in copy.components)
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            objects.Add(copy);
            foreach (var b in copy.components.OfType<MonoBehaviour>()) Send(b, "Awake");
            return copy;
        }
    }
}
