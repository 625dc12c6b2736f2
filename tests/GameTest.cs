using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine and reaches its level the way a player does.</summary>
public abstract class GameTest
{
	protected GameTest() { Engine.Reset(); }

	/// <summary>Registers the example's levels and opens the title menu, past its splash.</summary>
	protected static void StartTitle(bool lite = false)
	{
		Levels.Register(lite);
		Application.LoadLevel("title_menu");
		Do("wait 1");
	}

	/// <summary>Title, then play (through the instructions the first time), then past the loading screen.</summary>
	protected static void Play(bool lite = false)
	{
		StartTitle(lite);
		// The title seeds from the clock; the tests want the same level each run.
		Random.seed = 0;
		Do("click 0.5 0.42", "wait 0.5");
		if (Application.loadedLevelName == "title_menu") Do("click 0.5 0.25");
		Do("wait 0.5");
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	protected static string Shown { get { return Engine.Describe(); } }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	protected static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

	protected static _playerControl_Script Player { get { return Get<_playerControl_Script>("Player(Clone)"); } }

	protected static _levelControl_Script Level { get { return Get<_levelControl_Script>("__LevelControl"); } }

	/// <summary>Puts the player at a height; his script goes on from there.</summary>
	protected static void Lift(float y)
	{
		Transform t = Player.transform;
		t.position = new Vector3(t.position.x, y, t.position.z);
		Do("wait 0.1");
	}

	/// <summary>Moves an object so that its trigger's centre lies on the player.</summary>
	protected static void BringToPlayer(GameObject thing)
	{
		Vector3 center = thing.GetComponent<SphereCollider>().center;
		thing.transform.position = Player.transform.position - thing.transform.rotation * center;
	}

	/// <summary>Lifts the player higher and higher until the level has made what is wanted.</summary>
	protected static GameObject Climb(string tag, System.Func<GameObject, bool> wanted)
	{
		for (float y = Level.GetPlayerMaxHeight() + 40; y < 5000; y += 40) {
			Lift(y);
			GameObject found = Tagged(tag).FirstOrDefault(wanted);
			if (found) return found;
		}
		throw new System.InvalidOperationException("the level made no such " + tag);
	}

	/// <summary>Keeps the player in play for a while: a branch comes under him whenever he falls.</summary>
	protected static void KeepClimbing(float seconds)
	{
		GameObject branch = Tagged("Branch").Last();
		for (float t = 0; t < seconds; t += 0.05f) {
			if (Player.GetYVelocity() < 0) BringToPlayer(branch);
			Do("wait 0.05");
		}
	}

	/// <summary>Runs frames until the player is falling.</summary>
	protected static void UntilFalling()
	{
		while (Player.GetYVelocity() >= 0) Engine.RunFrame();
	}

	protected static int Count(string name) { return Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == name); }
}
