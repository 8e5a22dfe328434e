// The host: builds LoadingScene, runs frames in real time and passes on the player's commands from standard input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.WriteLine("server " + (Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5080") + ", data " + Application.persistentDataPath);
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string l;
			while ((l = Console.In.ReadLine()) != null) lines.Add(l);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		Tables.Register();
		Engine.LoadScene("LoadingScene");
		while (!Engine.QuitRequested)
		{
			string line;
			if (lines.TryTake(out line)) { if (!Exec(line)) break; }
			else if (lines.IsCompleted) break;
			else Engine.Run(Engine.FrameTime, true);
		}
		Engine.Quit();
	}

	// Runs one command; false for quit.
	public static bool Exec(string line)
	{
		string[] a = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		switch (a[0])
		{
			case "quit": return false;
			case "show": Console.Write(Show()); break;
			case "wait":
				float s;
				if (a.Length > 1 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Engine.Run(s, true);
				else Console.WriteLine("error: wait SECONDS");
				break;
			case "click":
				if (a.Length < 3) Console.WriteLine("error: click OBJECT METHOD [ARG]");
				else
				{
					string[] m = a[2].Split(' ', 2);
					string err = Click(a[1], m[0], m.Length > 1 ? m[1] : null);
					if (err != null) Console.WriteLine("error: " + err);
				}
				break;
			default: Console.WriteLine("error: unknown command " + a[0] + " (click, show, wait, quit)"); break;
		}
		return true;
	}

	// What a button does: calls the public method on the first component of the active object that has it. Null, or the error.
	public static string Click(string obj, string method, string arg = null)
	{
		GameObject go = Find(obj);
		if (go == null) return "no active object " + obj;
		int n = arg == null ? 0 : 1;
		foreach (Component c in go.GetComponents<Component>())
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == n);
				if (mi == null) continue;
				object r;
				try { r = mi.Invoke(c, n == 0 ? null : new[] { Arg(arg, mi.GetParameters()[0].ParameterType) }); }
				catch (Exception e) { return (e.InnerException ?? e).ToString(); }
				if (r is IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
				return null;
			}
		}
		return "no method " + method + (n == 0 ? "()" : "(ARG)") + " on " + obj;
	}

	// NAME: the first active object so named (Engine.Find); NAME#N: the N-th, in the order they were made, as show numbers them.
	static GameObject Find(string name)
	{
		int i = name.LastIndexOf('#'), n;
		if (i < 0 || !int.TryParse(name.Substring(i + 1), out n)) return Engine.Find(name);
		return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name.Substring(0, i)).ElementAtOrDefault(n - 1);
	}

	// ARG as the parameter's type: an object name, an enum, a number/bool/string, or a type that converts from one.
	static object Arg(string s, Type t)
	{
		if (t == typeof(GameObject)) return Find(s);
		if (t.IsEnum) return Enum.Parse(t, s, true);
		if (typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		foreach (MethodInfo op in t.GetMethods(BindingFlags.Static | BindingFlags.Public))
		{
			Type p = op.GetParameters().Length == 1 ? op.GetParameters()[0].ParameterType : null;
			if (op.Name == "op_Implicit" && op.ReturnType == t && typeof(IConvertible).IsAssignableFrom(p))
				try { return op.Invoke(null, new[] { Convert.ChangeType(s, p, CultureInfo.InvariantCulture) }); } catch (FormatException) { }
		}
		return s;
	}

	// The stand-in for the screen: the scene, then each active label's text and each active sprite's name; a repeated name gets its #N.
	public static string Show()
	{
		var sb = new StringBuilder("scene " + Engine.ActiveSceneName + "\n");
		var named = UnityEngine.Object.FindObjectsOfType<GameObject>().GroupBy(g => g.name).Where(x => x.Count() > 1).ToDictionary(x => x.Key, x => x.ToList());
		string Path(Transform t) => (t.parent == null ? "" : Path(t.parent) + "/") + t.name + (named.TryGetValue(t.name, out var same) ? "#" + (same.IndexOf(t.gameObject) + 1) : "");
		foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType<UIWidget>())
		{
			if (w is UILabel l) sb.Append(Path(w.transform) + ": \"" + l.text + "\"\n");
			else if (w is UISprite s) sb.Append(Path(w.transform) + ": [" + s.spriteName + "]\n");
			else if (w is UI2DSprite s2) sb.Append(Path(w.transform) + ": [" + (s2.sprite2D == null ? "" : s2.sprite2D.name) + "]\n");
		}
		return sb.ToString();
	}
}
