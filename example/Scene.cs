/*
 * Builds the level scene. Load clears the player loop, puts LevelManager and freemodepoints on one
 * object and missioncomplete on another, makes an object for each public GameObject field of those
 * two scripts, and then adds the rest of the scene. PlayerLoop.objects holds the shared state:
 * find looks names up in it, Wait runs frames over it, and Screen reads back what is shown.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The level scene, as Unity loads it from its scene file: one object for each GameObject field, wired to LevelManager.
public static class Scene {

	/// <summary>
	/// These objects start hidden. Load turns them off before the first frame, along with every
	/// teach page.
	/// </summary>
	static readonly string[] hidden = { "watchvideo", "timeupimg", "gamecontrolls", "lastpoint", "level8p3", "completedialogs", "faileddialogs" };
	static readonly string[] levelspoints = "level1p1 level2p1 level2p2 level3p1 level3p2 level3p3 level4p1 level4p2 level4p3 level4p4 level5p1 level5p2 level5p3 level5p4 level5p5 level6p1 level6p2 level6p3 level7p1 level7p2 level7p3 level8p1 level8p2".Split(' ');

	// Loads the level and runs its first frames, in which Start runs and play pauses on the control choice.
	public static LevelManager Load(){
		PlayerLoop.Clear();
		GameObject holder = new GameObject("LevelManager");
		LevelManager level = holder.AddComponent<LevelManager>();
		holder.AddComponent<freemodepoints>();
		level.missionComplete = new GameObject("missioncomplete").AddComponent<missioncomplete>();
		fill(level);
		fill(level.missionComplete);
		// Each name must match an object that fill made from a field. find gives null for any
		// other name, and the first match in creation order otherwise.
		level.levelspoints = levelspoints.Select(find).ToArray();
		level.teach = Enumerable.Range(0, 5).Select(page => new GameObject("teach" + page)).ToArray();
		level.txt = new GameObject("txt").AddComponent<Text>();
		level.text = new GameObject("text").AddComponent<Text>();
		level.controls = new GameObject("truck").AddComponent<RCCCarControllerV2>();
		// This must come after fill(level), which creates truckBody. With truckcolor 2, the tests
		// expect both materials to take the colour of materials[2].
		level.truckBody.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		level.materials = new[] { new Material { color = new Color(1, 0, 0) }, new Material { color = new Color(0, 0, 1) }, new Material { color = new Color(1, 1, 1) } };
		foreach (GameObject gameObject in PlayerLoop.objects) {
			if (hidden.Contains(gameObject.name) || gameObject.name.StartsWith("teach")) {
				gameObject.SetActive(false);
			}
		}
		// This runs five frames of 0.02 s, in which each script's Start runs.
		Wait(0.1f);
		return level;
	}

	static void fill(MonoBehaviour script){
		foreach (FieldInfo field in script.GetType().GetFields()) {
			if (field.FieldType == typeof(GameObject)) {
				field.SetValue(script, new GameObject(field.Name));
			}
		}
	}

	public static GameObject find(string name){
		return PlayerLoop.objects.Find(gameObject => gameObject.name == name);
	}

	// Game time goes by in frames of 1/50 s.
	public static void Wait(float seconds){
		// The frame count is rounded: 0.1 s gives 5 frames, 0.02 s gives 1, and a wait under 0.01
		// s runs none.
		for (int frame = 0; frame < Math.Round(seconds * 50); frame++) {
			PlayerLoop.RunFrame(0.02f);
		}
	}

	public static string Screen(LevelManager level){
		return "shown: " + string.Join(" ", PlayerLoop.objects.Where(gameObject => gameObject.activeInHierarchy).Select(gameObject => gameObject.name))
			+ $"\ntxt {level.txt.text}, text {level.text.text}, timeScale {Time.timeScale}, volume {AudioListener.volume}"
			+ $", steeringWheelControl {level.controls.steeringWheelControl}, useAccelerometerForSteer {level.controls.useAccelerometerForSteer}"
			+ $", truck {level.truckBody.GetComponent<Renderer>().materials[0].color}, ad state {Constant.GetInstance.state}";
	}

}
