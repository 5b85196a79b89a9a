// The host's part: builds each scene in code, as its scene file would hold it, and plays it through the loop.
using System;
using System.Globalization;
using System.Linq;
using ProBuilder2.Common;
using ProBuilder2.Examples;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Register fills SceneManager.buildList, whose positions are the build indices that Load takes: 0
// menu, 1 game, 2 cube, 3 face highlight. It must run before any Load.
Scenes.Register();
// Set before any parsing or printing, so that float.TryParse reads a dot as the decimal mark and
// numbers print the same in any machine locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
if (args is ["HueCube"])
{
	Engine.Load(2);
	// One frame gives the scene's scripts their Start and first Update before the colours are
	// read. Each shared-index group is then printed with the colour of its first vertex.
	Engine.Frame();
	var cube = Object.FindObjectOfType<pb_Object>();
	for (int i = 0; i < cube.sharedIndices.Length; i++)
		Console.WriteLine($"group {i}: {cube.colors[cube.sharedIndices[i].array[0]]}");
	return;
}
if (args is ["HighlightNearestFace", var count])
{
	Engine.Load(3);
	// Prints on every 64th frame and on the last one. At the loop's step of 1/64 s that is once
	// per second of game time, so a count of 150 prints frames 64, 128 and 150.
	for (int i = 1, n = int.Parse(count); i <= n; i++)
	{
		Engine.Frame();
		if (i % 64 != 0 && i != n) continue;
		var pb = Object.FindObjectOfType<pb_Object>();
		// The highlighted face is taken to be the one whose first distinct vertex is blue. First
		// throws if no face is blue.
		var blue = pb.faces.First(f => pb.colors[f.distinctIndices[0]].Equals(Color.blue)).distinctIndices;
		// A face's centre is the midpoint of its corners 0 and 2, which lie on one diagonal of the
		// quad. The object's transform then takes that point into world space.
		Console.WriteLine($"frame {i}: mover at {Object.FindObjectOfType<HighlightNearestFace>().transform.position}, blue face at {pb.transform.TransformPoint((pb.vertices[blue[0]] + pb.vertices[blue[2]]) * 0.5f)}");
	}
	return;
}
Engine.Load(0);
Console.WriteLine(Scenes.Status());
// Stops when input ends or when play has stopped, for example after quit.
for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
{
	var menu = Object.FindObjectOfType<buttonscript>();
	// Any word that is not a number becomes NaN, so a line only counts as input when all six of
	// its words parse.
	var n = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.TryParse(w, out var f) ? f : float.NaN).ToArray();
	// play and quit are taken only while a menu script exists, that is, in the menu scene.
	// Elsewhere they fall through to the error message.
	if (menu != null && line.Trim() is "play" or "quit")
		(line.Trim() == "play" ? (Action)menu.PlayGame : menu.QuitGame)();
	else if (n.Length == 6 && !n.Any(float.IsNaN))
	{
		(Input.axes["Horizontal"], Input.axes["Vertical"], Input.mousePosition, Input.mouseButtons[0]) = (n[0], n[1], new Vector3(n[2], n[3], 0), n[4] != 0);
		// N is the total number of frames this input is held for. This loop runs N-1 of them and
		// the frame below runs the last, so N = 64 gives 64 frames, and N of 0 or 1 still gives
		// one. The input values stay set for later lines.
		for (int i = 1; i < n[5] && Application.isPlaying; i++) Engine.Frame();
	}
	else { Console.WriteLine($"can't read \"{line}\": give play, quit or H V X Y B N"); continue; }
	// This frame also runs after play or quit, so that a scene change asked for by the command
	// takes effect; Frame performs a pending load at its end. The play check is repeated because a
	// frame may stop the game.
	if (Application.isPlaying) Engine.Frame();
	if (Application.isPlaying) Console.WriteLine(Scenes.Status());
}

public static class Scenes
{
	/// <summary>
	/// The list order is the build index, so moving an entry changes which scene Load(n), and the
	/// tests' Play(n), build.
	/// </summary>
	public static void Register() => SceneManager.buildList = new() { Menu, Game, () => new GameObject("HueCube").AddComponent<HueCube>(), Highlight };

	static void Menu() => new GameObject("Menu").AddComponent<buttonscript>();

	static void Game()
	{
		var player = new GameObject("Player", typeof(Rigidbody), typeof(SphereCollider), typeof(Animation)) { tag = "Player" };
		player.transform.position = Vector3.up;
		// The spawn point is a child of the player, one unit forward, so shots leave in front of
		// the player and follow its turning.
		var spawn = new GameObject("bulletSpawn");
		(spawn.transform.parent, spawn.transform.localPosition) = (player.transform, Vector3.forward);
		// isPrefab keeps the bullet out of the running scene: the loop sends it no messages and
		// Find calls skip it. Only copies made by Instantiate play.
		var shot = new GameObject("Bullet", typeof(MeshRenderer), typeof(SphereCollider)) { isPrefab = true };
		shot.GetComponent<SphereCollider>().radius = 0.2f;
		var b = shot.AddComponent<bullet>();
		(b.speed, b.damage) = (20, 25);
		var p = player.AddComponent<Player>();
		(p.movementSpeed, p.bullet, p.bulletSpawn, p.player, p.anim) = (5, shot, spawn, player, player.GetComponent<Animation>());
		p.healthbar = new GameObject("PlayerHealth", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		new GameObject("PlayerManager").AddComponent<PlayerManager>().player = player;
		// Tagged MainCamera so that Camera.main finds it. It sits 10 above and 1 behind the player
		// at (0, 1, 0), and atan(10/1) is about 84 degrees, so the pitch points the camera at the
		// player.
		var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
		(cam.transform.position, cam.transform.rotation) = (new Vector3(0, 11, -1), Quaternion.Euler(new Vector3(84, 0, 0)));
		var follow = cam.AddComponent<camera>();
		(follow.player, follow.height) = (player.transform, 10);
		var map = new GameObject("Minimap Camera", typeof(Camera));
		(map.transform.position, map.transform.rotation) = (new Vector3(0, 30, 0), Quaternion.Euler(new Vector3(90, 0, 0)));
		map.AddComponent<Minimap>().player = player.transform;
		var score = new GameObject("Score", typeof(RectTransform), typeof(Text));
		score.AddComponent<Score>().text = score.GetComponent<Text>();
		var bar = new GameObject("HealthBar", typeof(RectTransform), typeof(Image));
		bar.AddComponent<HealthBar>().Bar = bar.GetComponent<Image>();
		// Like the bullet, the enemy is a prefab: only copies made with Instantiate run.
		var enemy = new GameObject("Enemy", typeof(NavMeshAgent), typeof(Animator), typeof(SphereCollider)) { tag = "Enemy", isPrefab = true };
		var agent = enemy.GetComponent<NavMeshAgent>();
		(agent.speed, agent.stoppingDistance) = (2, 1.5f);
		var e = enemy.AddComponent<Enemy>();
		(e.enemyHealth, e.pointToGive, e.other) = (100, 10, enemy.transform);
		enemy.AddComponent<EnemyController>();
		var s = new GameObject("Spawner").AddComponent<Spawner>();
		s.transform.position = new Vector3(0, 0, 12);
		(s.enemies, s.spawnValues, s.startWait, s.spawnLeastWait, s.spawnMostWait) = (new[] { enemy }, new Vector3(8, 0, 4), 2, 2, 4);
	}

	static void Highlight()
	{
		new GameObject("Mover").AddComponent<HighlightNearestFace>();
		new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
	}

	// One line of what the screen shows.
	public static string Status()
	{
		// Scenes without a Player give only the scene index. The Game scene builds Score and
		// HealthBar alongside the Player, and the rest of the line reads them.
		var p = Object.FindObjectOfType<Player>();
		return $"scene {SceneManager.GetActiveScene().buildIndex}" + (p == null ? "" :
			$" | player {p.transform.position} facing {p.transform.rotation * Vector3.forward} | health {p.currentHealth} bar {p.healthbar.rectTransform.localScale.x:0.00}"
			+ $" | score {Object.FindObjectOfType<Score>().text.text} | fill {Object.FindObjectOfType<HealthBar>().Bar.fillAmount:0.00}"
			+ $" | enemies {Object.FindObjectsOfType<Enemy>().Length} bullets {Object.FindObjectsOfType<bullet>().Length} | {p.anim.playing}");
	}
}
