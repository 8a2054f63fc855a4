// The host's part, which Unity does in the game: the prefs the menus stored, the level scene, its frames,
// and the buttons that a player presses, one command a line.
using System.Reflection;
using UnityEngine;

foreach (string arg in args) {
	string[] pair = arg.Split('=');
	if (pair.Length == 2 && int.TryParse(pair[1], out int value)) {
		PlayerPrefs.SetInt(pair[0], value);
	} else {
		Console.WriteLine("not NAME=VALUE: " + arg);
	}
}
LevelManager level = Scene.Load();
Console.WriteLine(Scene.Screen(level));
string line;
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Only public parameterless methods declared on LevelManager count as buttons, so inherited
	// ones such as GetComponent are not.
	MethodInfo button = words.Length == 1 ? typeof(LevelManager).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) : null;
	GameObject shown = words.Length == 2 && (words[0] == "on" || words[0] == "off") ? Scene.find(words[1]) : null;
	if (button != null) {
		button.Invoke(level, null);
	} else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds)) {
		// The frame run after each command makes up the 0.02 s taken off here, so wait 1 runs 49 +
		// 1 frames.
		Scene.Wait(seconds - 0.02f);
	} else if (shown != null) {
		shown.SetActive(words[0] == "on");
	} else {
		Console.WriteLine("unknown command: " + line + " (a LevelManager button, wait S, on NAME or off NAME)");
		continue;
	}
	// the frame after the command, which shows what it changed
	Scene.Wait(0.02f);
	Console.WriteLine("> " + line + "\n" + Scene.Screen(level));
}
