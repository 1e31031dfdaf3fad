using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in a fresh load of the game, the engine and the host, as a new start of the
/// program: the game keeps static state, so each test gets its own. A body may only use what it
/// makes itself (no captured variables). The save folder is new for each test unless kept.
/// </summary>
static class Sandbox
{
	static readonly string[] Fresh = { "Assembly-CSharp", "UnityEngine", "Plugins", "example", "tests", "System.Runtime.Serialization.Formatters" };

	public static void Run(Action body, bool keepSave = false)
	{
		if (!keepSave) AppContext.SetData("save", Path.Combine(Path.GetTempPath(), "tap-test-" + Guid.NewGuid().ToString("N")));
		Context context = new Context();
		MethodInfo method = body.Method;
		Type type = context.LoadFromAssemblyPath(method.DeclaringType.Assembly.Location).GetType(method.DeclaringType.FullName);
		object target = method.IsStatic ? null : type.GetField("<>9", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) ?? Activator.CreateInstance(type);
		using (context.EnterContextualReflection())
		{
			try { type.GetMethod(method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
		context.Unload();
	}

	sealed class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			return Fresh.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}
}

/// <summary>Helpers inside a sandbox: start the program, type commands, read the scene.</summary>
static class Play
{
	/// <summary>Starts as the host does, in the test's save folder, with a fixed random seed.</summary>
	public static void Start(string scene = "Boot")
	{
		Application.persistentDataPath = (string)AppContext.GetData("save");
		UnityEngine.Random.InitState(1);
		Host.Setup();
		Engine.LoadScene(scene);
	}

	/// <summary>Boots, enters Battle and closes the START tutorial.</summary>
	public static void Battle()
	{
		Start();
		Run(1f);
		Assert.Equal("Battle", Engine.ActiveScene);
		CloseTutorials();
	}

	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands) Host.Do(command, output);
		return output.ToString();
	}

	public static void Run(float seconds) { Host.Run(seconds); }

	/// <summary>Closes the open tutorials, then lets the game run on for a second.</summary>
	public static void CloseTutorials()
	{
		if (Time.timeScale != 0f) return;
		for (int i = 0; i < 20 && Time.timeScale == 0f; i++) Do("click TutorialClose");
		Run(1f);
	}

	/// <summary>Taps until the condition holds, closing tutorials on the way.</summary>
	public static void TapUntil(Func<bool> done, int most = 2000)
	{
		for (int i = 0; i < most && !done(); i++)
		{
			CloseTutorials();
			Do("tap", "wait 0.1");
		}
		Assert.True(done());
	}

	/// <summary>The text of the active Text at the end of PATH in `show`.</summary>
	public static string Shown(string path)
	{
		string line = Do("show").Split('\n').FirstOrDefault(l => l.StartsWith("Canvas/" + path + ": ") || l.Contains("/" + path + ": "));
		return line?.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
	}

	public static UnityEngine.UI.Button Named(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().First(b => b.name == name);
	}

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
