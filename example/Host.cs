// The host: runs frames and carries out the typed commands on the scene that is loaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	public const float Step = 1f / 30f;
	/// <summary>Frames keep pace with the wall clock (the game's skill timers read it); tests run them without sleeping.</summary>
	public static bool RealTime;
	/// <summary>Between pause and resume the app is in the background: no frame runs, only the time passes.</summary>
	public static bool Paused { get; private set; }
	/// <summary>Panels and blockers that keep touches from what lies under them while they are shown.</summary>
	public static readonly List<GameObject> Covers = new List<GameObject>();

	/// <summary>Registers the scenes and the project's assets.</summary>
	public static void Setup()
	{
		Engine.Build(Assets.Register);
		Scenes.Register();
	}

	public static void Run(float seconds)
	{
		if (Paused)
		{
			if (RealTime) Thread.Sleep((int)(seconds * 1000));
			return;
		}
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++)
		{
			Engine.Frame(Step);
			if (RealTime) Thread.Sleep((int)(Step * 1000));
		}
	}

	/// <summary>Carries out one command line; false for quit.</summary>
	public static bool Do(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "tap":
				Input.mousePosition = words.Length >= 3
					? new Vector3(Number(words[1]), Number(words[2]), 0f)
					: new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
				Click("TapArea", output);
				break;
			case "click":
				Click(words[1], output);
				break;
			case "press":
			case "hold":
				UGuiLongPress press = Target<UGuiLongPress>(words[1], output);
				if (press == null) break;
				press.OnPointerDown(new PointerEventData());
				if (words[0] == "hold") Run(Number(words[2]));
				press.OnPointerUp(new PointerEventData());
				break;
			case "wait":
				Run(Number(words[1]));
				break;
			case "pause":
			case "resume":
				Paused = words[0] == "pause";
				Engine.SendPause(Paused);
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				Quit();
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	/// <summary>Leaving the game: a phone sends the pause first unless the game is already paused.</summary>
	public static void Quit()
	{
		if (!Paused) Do("pause", TextWriter.Null);
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Click(string name, TextWriter output)
	{
		Button button = Target<Button>(name, output);
		if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
	}

	/// <summary>The component on the object named NAME (NAME#k: the k-th of that name); null when it is
	/// hidden, covered or missing, as a touch on a device finds nothing there.</summary>
	static T Target<T>(string name, TextWriter output) where T : Component
	{
		string[] parts = name.Split('#');
		int index = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		List<GameObject> order = DrawOrder();
		GameObject go = order.Where(g => g.name == parts[0]).Skip(index - 1).FirstOrDefault();
		T found = go == null ? null : go.GetComponent<T>();
		if (found == null) { output.WriteLine("no " + typeof(T).Name + " named " + name); return null; }
		int at = order.IndexOf(go);
		bool covered = Covers.Any(c => c != null && c.activeInHierarchy && order.IndexOf(c) > at && !IsUnder(go, c));
		return go.activeInHierarchy && !covered ? found : null;
	}

	static bool IsUnder(GameObject go, GameObject parent)
	{
		for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject == parent) return true;
		return false;
	}

	/// <summary>Every object under the active roots, each before its children: later ones are drawn on top.</summary>
	static List<GameObject> DrawOrder()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
			Walk(root, list);
		return list;
	}

	static void Walk(Transform t, List<GameObject> list)
	{
		list.Add(t.gameObject);
		foreach (Transform child in t) Walk(child, list);
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (GameObject go in DrawOrder().Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) output.WriteLine(Path(go.transform) + ": " + text.text.Replace("\n", "\\n"));
			Image image = go.GetComponent<Image>();
			if (image != null && image.enabled) output.WriteLine(Path(go.transform) + ": [" + (image.sprite != null ? image.sprite.name : "") + "]");
		}
	}
}
