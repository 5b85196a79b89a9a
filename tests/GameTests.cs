// One test for each thing the game and the examples do, through the scenes that example/ builds and the stand-in's loop, then the rules.
using System;
using System.IO;
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
	static T One<T>() where T : Object => Object.FindObjectOfType<T>();
	static bullet[] Bullets() => Object.FindObjectsOfType<bullet>();
	static int Enemies() => Object.FindObjectsOfType<Enemy>().Length;
	/// <summary>
	/// Each frame advances Time.time by 1/64 s, so Run(64) is one second of game time. The frame
	/// counts below rest on that.
	/// </summary>
	static void Run(int frames) { for (int i = 0; i < frames; i++) Engine.Frame(); }
	static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 0.01f, $"{want} != {got}");
	/// <summary>
	/// From here on, console output goes to the returned writer. Count matches whole trimmed lines,
	/// so a message logged twice counts 2.
	/// </summary>
	static StringWriter Log() { var w = new StringWriter(); Console.SetOut(w); return w; }
	static int Count(StringWriter log, string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

	static void Play(int scene)
	{
		// Resets static state that another test may have left (the build list, held axes and the
		// mouse button) before Load clears the scene.
		Scenes.Register();
		Input.axes.Clear();
		Input.mouseButtons[0] = false;
		Input.mousePosition = new Vector3(400, 450, 0); // straight ahead of the player
		Engine.Load(scene);
	}

	// The game with its spawner held back, and an enemy placed on the player's line of fire.
	static void Game() { Play(1); One<Spawner>().PointsToSpawn = -1; }
	/// <summary>
	/// Copies the spawner's enemy prefab to (0, 1, z), on the player's x and height, so it stands
	/// in the line of fire. Instantiate sends it Awake at once.
	/// </summary>
	static Enemy EnemyAt(float z) => Object.Instantiate(One<Spawner>().enemies[0], new Vector3(0, 1, z), Quaternion.identity).GetComponent<Enemy>();

	[Fact]
	public void Menu()
	{
		Play(0);
		One<buttonscript>().PlayGame();
		Run(1);
		Assert.NotNull(One<Player>());
		Play(0);
		var log = Log();
		One<buttonscript>().QuitGame();
		Assert.False(Application.isPlaying);
		Assert.Equal(1, Count(log, "quit"));
	}

	[Fact]
	public void Move()
	{
		Game();
		Input.axes["Horizontal"] = 1;
		Run(64);
		// movementSpeed 5 for 64 frames of 1/64 s moves the player 5 units along x from (0, 1, 0).
		Near(new Vector3(5, 1, 0), One<Player>().transform.position);
		Assert.Equal("assault_combat_run", One<Player>().anim.playing);
		Input.axes["Horizontal"] = 0;
		Run(1);
		Assert.Equal("assault_combat_idle", One<Player>().anim.playing);
	}

	[Fact]
	public void Aim()
	{
		Game();
		Input.mousePosition = new Vector3(700, 100, 0);
		Run(1);
		var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		new Plane(Vector3.up, Vector3.zero).Raycast(ray, out float d);
		var p = One<Player>().transform;
		// The expected facing points from the player to where the mouse ray meets the ground,
		// lifted by 1 to the player's height. The up axis must stay vertical.
		Near((ray.GetPoint(d) + Vector3.up - p.position).normalized, p.rotation * Vector3.forward);
		Near(Vector3.up, p.rotation * Vector3.up);
	}

	[Fact]
	public void Shoot_AtMostEvery015sForwardForFiveSeconds()
	{
		Game();
		Input.mouseButtons[0] = true;
		Run(9);
		Assert.Empty(Bullets());
		Run(10);
		Assert.Single(Bullets());
		Run(1);
		Input.mouseButtons[0] = false;
		var b = Bullets()[0].transform;
		var from = b.position;
		Run(1);
		// Bullet speed 20 for one frame of 1/64 s is 20/64 units forward.
		Near(from + Vector3.forward * (20f / 64), b.position);
		// Five seconds are 320 frames. After these frames two bullets are out, and the test
		// expects the older one to be gone a frame later.
		Run(308);
		Assert.Equal(2, Bullets().Length);
		Run(1);
		Assert.Single(Bullets());
	}

	[Fact]
	public void Hit_TakesDamageOnceThenHidesTheBullet()
	{
		Game();
		var e = EnemyAt(4);
		Input.mouseButtons[0] = true;
		Run(10);
		Input.mouseButtons[0] = false;
		Run(30);
		// One hit of the prefab's damage 25 takes health from 100 to 75, even though 30 frames
		// pass with the bullet at the enemy.
		Assert.Equal(75, e.enemyHealth);
		Assert.False(Bullets()[0].GetComponent<MeshRenderer>().enabled || Bullets()[0].GetComponent<SphereCollider>().enabled);
	}

	[Fact]
	public void Chase()
	{
		Game();
		var e = EnemyAt(10).transform;
		// From z 10, the agent at speed 2 stops 1.5 short of the player at z 0. The 8.5 units take
		// 272 frames, and 304 leave room; the enemy must end facing the player along -z.
		Run(304);
		Near(new Vector3(0, 1, 1.5f), e.position);
		Near(new Vector3(0, 0, -1), e.rotation * Vector3.forward);
		Input.axes["Horizontal"] = 1;
		Run(10);
		Input.axes["Horizontal"] = 0;
		Run(1);
		Near(One<Player>().transform.position, e.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void AttackAndDeath()
	{
		Game();
		var log = Log();
		EnemyAt(1.5f);
		var p = One<Player>();
		Run(31);
		Assert.Equal(100, p.currentHealth);
		Run(1);
		// Damage comes on the 32nd frame and not before: 10 off 100, with the bar's x scale
		// following at 90/100.
		Assert.Equal(90, p.currentHealth);
		Assert.Equal(0.9f, p.healthbar.rectTransform.localScale.x, 4);
		// 32 + 288 = 320 frames allow ten hits of 10 at 32-frame spacing. Health reaches 0, the
		// menu scene 0 loads and the death message shows once.
		Run(288);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, Count(log, "You are Dead"));
	}

	[Fact]
	public void KillAndPoints()
	{
		Game();
		EnemyAt(6);
		Input.mouseButtons[0] = true;
		Run(64);
		// With the button held for a second, hits of 25 bring the enemy's 100 health to 0, and the
		// kill is worth its pointToGive of 10.
		Assert.Equal(0, Enemies());
		Assert.Equal(10, Player.points);
	}

	[Fact]
	public void Score()
	{
		Game();
		Player.points = 30;
		Run(1);
		Assert.Equal("30", One<Score>().text.text);
	}

	[Fact]
	public void Spawn_AfterStartWaitAroundTheSpawner_OnlyAtPointsToSpawn()
	{
		Play(1);
		Player.points = 30; // the last game's score
		Run(1);
		Engine.Load(1);
		// startWait 2 is 128 frames. The reloaded scene has no enemy after 129 frames and the
		// first on the 130th, inside spawnValues (8, 0, 4) around the spawner at (0, 0, 12), at
		// height 1.
		Run(129);
		Assert.Equal(0, Enemies());
		Run(1);
		var e = One<Enemy>().transform.position;
		Assert.True(Math.Abs(e.x) <= 8 && Math.Abs(e.z - 12) <= 4 && e.y == 1, e.ToString());
		Run(128);
		Assert.Equal(1, Enemies());
		// spawnLeastWait 2 and spawnMostWait 4 are 128 to 256 frames. So 128 more frames add no
		// enemy, and the 129 after that give two or three.
		Run(129);
		Assert.InRange(Enemies(), 2, 3);
		Play(1);
		One<Spawner>().PointsToSpawn = 10;
		// With PointsToSpawn 10, nothing spawns for ten seconds while points stay below it. Once
		// points reach 10, an enemy follows within about two seconds.
		Run(640);
		Assert.Equal(0, Enemies());
		Player.points = 10;
		Run(130);
		Assert.Equal(1, Enemies());
	}

	[Fact]
	public void DrainingBar()
	{
		Game();
		Run(64);
		Assert.Equal(0.9f, One<HealthBar>().Bar.fillAmount, 4);
	}

	[Fact]
	public void CameraFollow()
	{
		Game();
		Input.axes["Horizontal"] = 1;
		Run(32);
		// After 32 frames the player is 2.5 units along x. The camera must have moved but still
		// lag behind, then settle at (2.5, 11, -1).
		Assert.InRange(Camera.main.transform.position.x, 0.1f, 2.4f);
		Input.axes["Horizontal"] = 0;
		Run(640);
		Near(new Vector3(2.5f, 11, -1), Camera.main.transform.position);
	}

	[Fact]
	public void Minimap()
	{
		Game();
		Input.axes["Horizontal"] = Input.axes["Vertical"] = 1;
		Run(64);
		// Both axes at 1 move the player 5 units on x and 5 on z in a second. The minimap follows
		// on x and z and keeps its height of 30.
		Near(new Vector3(5, 30, 5), One<Minimap>().transform.position);
	}

	[Fact]
	public void HueCube()
	{
		Play(2);
		Run(1);
		var pb = One<pb_Object>();
		var hues = pb.sharedIndices.Select(g => pb.colors[g.array[0]]).ToArray();
		// Eight cube corners give eight groups, each with one colour throughout. Groups come in
		// order of first use (corners 0, 1, 3, 2, 4), so hues[4] is corner 4, with low x and y and
		// high z.
		Assert.Equal(8, hues.Distinct().Count());
		Assert.All(pb.sharedIndices, g => Assert.Single(g.array.Select(v => pb.colors[v]).Distinct()));
		Assert.Equal(new Color(0, 1, 1, 1), hues[4]);
	}

	[Fact]
	public void NearestFace()
	{
		Play(3);
		for (int i = 0; i < 3; i++)
		{
			Run(40);
			var pb = One<pb_Object>();
			var mover = One<HighlightNearestFace>().transform.position;
			float Gap(pb_Face f) => Vector3.Distance(mover, pb.transform.TransformPoint((pb.vertices[f.distinctIndices[0]] + pb.vertices[f.distinctIndices[2]]) * 0.5f));
			// Exactly one face must be blue, and its centre, the midpoint of corners 0 and 2, must
			// be the nearest to the mover.
			Assert.Equal(pb.faces.Min(Gap), Gap(Assert.Single(pb.faces, f => pb.colors[f.distinctIndices[0]].Equals(Color.blue))));
		}
		Near(new Vector3(25, 40, 0), Camera.main.transform.position);
	}

	[Fact]
	public void Rules_AttackOnlyWithinTwoUnits_PointsOncePerKill_DeathOnce()
	{
		Game();
		// With stoppingDistance 2.2 the enemy halts beyond two units and must not attack in two
		// seconds.
		EnemyAt(4).GetComponent<NavMeshAgent>().stoppingDistance = 2.2f;
		Run(128);
		Assert.Equal(100, One<Player>().currentHealth);
		Game();
		var e = EnemyAt(1.5f);
		Run(31);
		// Health set to 0 directly must still earn the kill's 10 points, and only once.
		e.enemyHealth = 0;
		Run(1);
		Assert.Equal(10, Player.points);
		Game();
		var log = Log();
		One<Player>().TakeDamage(100);
		// A second hit after death must not log the death again.
		One<Player>().TakeDamage(10);
		Assert.Equal(1, Count(log, "You are Dead"));
	}
}
