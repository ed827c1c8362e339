using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scenes, starts with MenuSplash, runs frames of 1/60 s and
/// takes the user's part from standard input, a line each (names with spaces in double quotes):
///   wait SECONDS | tap OBJECT METHOD | escape | drag OBJECT X | touch OBJECT OTHER | show OBJECT | prefs
/// </summary>
public static class Program
{
	public static void Main()
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.Load("MenuSplash");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
			if (words.Length == 0) {
				continue;
			}
			GameObject target = words.Length > 1 ? Engine.Find(words[1]) : null;
			GameObject other = words.Length > 2 ? Engine.Find(words[2]) : null;
			if (words[0] == "wait") {
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			}
			else if (words[0] == "escape") {
				Engine.Press(KeyCode.Escape);
				Engine.Frame();
			}
			else if (words[0] == "prefs") {
				foreach (var pref in Engine.prefs.OrderBy(p => p.Key)) Console.WriteLine(pref.Key + " = " + pref.Value);
			}
			else if (target == null) {
				Console.WriteLine("no object: " + line);
			}
			else if (words[0] == "tap" && words.Length > 2) {
				target.SendMessage(words[2]);
				Engine.Frame();
			}
			else if (words[0] == "drag" && words.Length > 2) {
				Vector3 at = target.transform.position;
				target.transform.position = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), at.y, at.z);
				Engine.Frame();
			}
			else if (words[0] == "touch" && other != null) {
				// Only a live collider touches, as in the engine's physics.
				if (other.activeInHierarchy && other.collider != null && other.collider.enabled) {
					target.SendMessage("OnTriggerEnter", other.collider);
				}
				Engine.Frame();
			}
			else if (words[0] == "show") {
				Show(target);
			}
			else {
				Console.WriteLine("not understood: " + line);
			}
		}
	}

	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position);
		foreach (Component component in go.components) {
			var fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
				.Select(f => f.Name + " = " + (f.GetValue(component) ?? "null"));
			Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields));
		}
	}
}
