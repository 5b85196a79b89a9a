// Stand-in for the Unity engine (not the engine itself): objects, components, transforms and the one
// frame loop that runs the scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine;

public class Object
{
	public string name;
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		var source = original as GameObject ?? (original as Component).gameObject;
		var copy = Engine.Copy(source, position, rotation);
		return copy as T ?? copy.components[source.components.IndexOf(original as Component)] as T;
	}
	public static void Destroy(Object obj) => Engine.dead.Add(obj);
	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
	internal Object Clone() => (Object)MemberwiseClone();
}

public class GameObject : Object
{
	public string tag = "Untagged";
	public bool isPrefab; // an asset that Instantiate copies; never run itself
	internal List<Component> components = new();
	public Transform transform => (Transform)components[0];
	public GameObject(string name = "GameObject", params Type[] types)
	{
		this.name = name;
		Engine.objects.Add(this);
		AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
		foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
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
	public Vector3 TransformPoint(Vector3 p) => position + rotation * p; // scale left out
	public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
}

public class RectTransform : Transform { }

public class MonoBehaviour : Component
{
	internal bool started;
	/// <summary>
	/// Runs the first step at once, as Unity does, but returns nothing where Unity returns a
	/// Coroutine. Later steps wait in Frame.
	/// </summary>
	public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });
	public static void print(object message) => Debug.Log(message);
}

// The host's handle on the loop: Load a scene of SceneManager's build list, then run Frame after frame.
public static class Engine
{
	internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float at; }
	internal static List<GameObject> objects = new();
	internal static HashSet<Object> dead = new();
	static List<Routine> routines = new();
	static HashSet<(Collider, Collider)> touching = new();
	internal static bool loading;
	internal static int active, pending = -1;

	internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.isPrefab);
	static List<MonoBehaviour> Scripts(IEnumerable<GameObject> of) => of.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

	public static void Load(int buildIndex)
	{
		objects.Clear(); dead.Clear(); routines.Clear(); touching.Clear();
		(active, pending) = (buildIndex, -1);
		loading = Application.isPlaying = true;
		SceneManagement.SceneManager.buildList[buildIndex]();
		loading = false;
		Scripts(Live()).ForEach(b => Send(b, "Awake"));
	}

	public static void Frame()
	{
		var all = Scripts(Live());
		foreach (var b in all.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
		// Every script gets Update, even one whose enabled is false, unlike Unity, which skips
		// disabled behaviours.
		all.ForEach(b => Send(b, "Update"));
		routines.Where(r => Time.time >= r.at).ToList().ForEach(Step);
		// Physics runs once, after Update and coroutines, with the frame's step. Unity instead
		// steps physics before Update on its own fixed timestep.
		Physics();
		all.ForEach(b => Send(b, "LateUpdate"));
		Time.time += Time.deltaTime;
		foreach (var o in dead) if (o is Component c) c.gameObject.components.Remove(c); else objects.Remove((GameObject)o);
		dead.Clear();
		routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
		if (pending >= 0) { int index = pending; pending = -1; Load(index); }
	}

	internal static void Step(Routine r)
	{
		if (!r.steps.MoveNext()) { routines.Remove(r); return; }
		r.at = Time.time + MathF.Max((r.steps.Current as WaitForSeconds)?.seconds ?? 0, Time.deltaTime / 2); // never again this frame
		if (!routines.Contains(r)) routines.Add(r);
	}

	// Rigidbodies move by their velocity, agents towards their destination; sphere triggers meet and part.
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
		var c = Live().SelectMany(g => g.components).OfType<SphereCollider>().Where(s => s.enabled).ToList();
		var now = new HashSet<(Collider, Collider)>();
		// Here any two enabled sphere colliders that overlap raise trigger messages. Unity also
		// requires the isTrigger flag and a Rigidbody.
		for (int i = 0; i < c.Count; i++)
			for (int j = i + 1; j < c.Count; j++)
				if (Vector3.Distance(c[i].transform.position, c[j].transform.position) <= c[i].radius + c[j].radius) now.Add((c[i], c[j]));
		foreach (var (a, b) in now.Except(touching).ToList()) { Tell(a, b, "OnTriggerEnter"); Tell(b, a, "OnTriggerEnter"); }
		foreach (var (a, b) in touching.Except(now).ToList()) { Tell(a, b, "OnTriggerExit"); Tell(b, a, "OnTriggerExit"); }
		touching = now;
	}

	static void Tell(Collider to, Collider other, string message) => Scripts(new[] { to.gameObject }).ForEach(s => Send(s, message, other));

	// Messages go by name, private or public, as Unity sends them.
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	internal static void Send(MonoBehaviour b, string message, Collider other = null) => b.GetType()
		.GetMethod(message, Any, other == null ? Type.EmptyTypes : new[] { typeof(Collider) })
		?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, other == null ? null : new object[] { other }, null);

	// Copies the object and its components; a field of the copy that pointed into the original points into the copy.
	internal static GameObject Copy(GameObject source, Vector3 position, Quaternion rotation)
	{
		var copy = (GameObject)source.Clone();
		var map = new Dictionary<Object, Object> { [source] = copy };
		(copy.name, copy.isPrefab) = (source.name + "(Clone)", false);
		copy.components = source.components.Select(c => (Component)(map[c] = c.Clone())).ToList();
		foreach (var c in copy.components)
			for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly))
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
		(copy.transform.parent, copy.transform.position, copy.transform.rotation) = (null, position, rotation);
		objects.Add(copy);
		Scripts(new[] { copy }).ForEach(b => Send(b, "Awake"));
		return copy;
	}
}
