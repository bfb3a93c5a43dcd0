using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example as the program does (level "logo"), loads its level through the
/// example's builders and plays it with the example's commands. A script exception printed during
/// the test fails it.
/// </summary>
public abstract class Play : IDisposable {
	readonly StringWriter console = new StringWriter();

	protected Play() {
		Console.SetOut(console);
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		Time.timeScale = 1;
		Program.Begin();
		UnityEngine.Random.seed = 3;
		Host.sounds.Clear();
		Application.opened.Clear();
	}

	protected static void Run(string commands) {
		foreach (string line in commands.Split(';')) Program.Execute(line, TextWriter.Null);
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static GUI.Record Drawn(string text) {
		return GUI.drawn.Find(r => r.text == text);
	}

	protected static int Count(string name) {
		return Host.Objects().FindAll(go => go.name == name).Count;
	}

	// An object of the level put in place as the editor would, from one of the level's prefabs.
	protected static T Spawn<T>(Transform prefab, Vector3 position) where T : Component {
		return ((Transform)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity)).GetComponent<T>();
	}

	public void Dispose() {
		Run("release mouse 0;release w;release a;release s;release d;release r;release p;frames 1");
		File.Delete(PlayerPrefs.path);
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.DoesNotContain("Exception", console.ToString());
	}
}
