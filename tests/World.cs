using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh install of the game: an empty world, no saved progress.
/// </summary>
public class World {

	public World() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		typeof(AdsManager).GetField("objCreated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	protected static GameController GC {
		get { return GameController.Instance; }
	}

	protected static void Play(float seconds) {
		for (float t = 0; t < seconds - 0.001f; t += 0.05f) {
			Engine.Frame(0.05f);
		}
	}

	protected static StringWriter Capture() {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	// Clicks what OnGUI drew with that text in the last frame, in the next one.
	protected static void Click(string text) {
		Rect r = GUI.drawn.Last(d => d.text == text).rect;
		GUI.click = new Vector3(r.x + 1, r.y + 1, 0);
		Engine.Frame(0.05f);
	}

	protected static T Active<T>(string name) where T : Component {
		GameObject go = Level.Make(name);
		T component = go.AddComponent<T>();
		go.SetActive(true);
		return component;
	}

	// A level's GameManager with its Fadein, tracking the player.
	protected static GameManager Manager(Status player) {
		GameObject go = Level.Make("GameManager");
		go.AddComponent<GameManager>().player = player;
		go.AddComponent<Fadein>();
		go.SetActive(true);
		return go.GetComponent<GameManager>();
	}

	// A body with health and a sphere collider; relay adds a DamageManager onto itself.
	protected static Status Body(string tag, Vector3 at, bool relay = true) {
		GameObject go = Level.Make(tag, null, tag);
		go.transform.position = at;
		go.AddComponent<CapsuleCollider>().radius = 1;
		if (relay) {
			go.AddComponent<DamageManager>().body = go;
		}
		Status status = go.AddComponent<Status>();
		go.SetActive(true);
		return status;
	}

	protected static float Alpha(MenuSystemSub menu, int panel) {
		return menu.panelInGame[panel].GetComponent<UIWidget>().alpha;
	}
}
