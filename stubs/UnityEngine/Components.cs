// Stand-in for the Unity engine (not the engine itself): time, the input device that the host sets, logging,
// and the components the scripts use. Nothing is drawn: renderers and animators only hold their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => 1f / 64; // the loop's fixed step
		public static float time;
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new();
		public static Vector3 mousePosition;
		public static bool[] mouseButtons = new bool[3];
		public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetMouseButton(int button) => mouseButtons[button];
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		public static bool isPlaying;
		public static void Quit() => isPlaying = false;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A plain perspective camera: vertical field of view in degrees, screen points in pixels from the bottom left.
	public class Camera : Component
	{
		public float fieldOfView = 60;
		public int pixelWidth = 800, pixelHeight = 600;
		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float half = pixelHeight / 2f, tan = MathF.Tan(fieldOfView * MathF.PI / 360) / half;
			return new Ray(transform.position, transform.rotation * new Vector3((pos.x - pixelWidth / 2f) * tan, (pos.y - half) * tan, 1));
		}
	}

	public class Rigidbody : Component { public Vector3 velocity; }
	public class Collider : Component { }
	public class SphereCollider : Collider { public float radius = 0.5f; }
	public class MeshRenderer : Component { }
	public class Animator : Component { }
	public class Animation : Component
	{
		public string playing;
		public void Play(string animation) => playing = animation;
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : MonoBehaviour { public string text = ""; }
}

namespace UnityEngine.AI
{
	// The loop's physics step moves it towards its destination at speed, to within stoppingDistance.
	public class NavMeshAgent : Component
	{
		public float speed = 3.5f, stoppingDistance;
		public Vector3 destination;
		public bool hasPath;
		public void SetDestination(Vector3 target) { destination = target; hasPath = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; }

	public static class SceneManager
	{
		public static List<Action> buildList = new(); // filled by the host: each entry builds one scene
		public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
		public static Scene GetActiveScene() => new() { buildIndex = Engine.active };
	}
}
